/*
 * Deletes one document comment by id. The handler looks the comment up first. If it is found, the
 * handler removes it through the repository and commits via the unit of work. It returns true with
 * 200, or logs an error and returns 500 when the commit reports zero or less. An id with no match
 * skips the removal and returns 404.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class DeleteDocumentCommentCommandHandler : IRequestHandler<DeleteDocumentCommentCommand, ServiceResponse<bool>>
    {
        private readonly IDocumentCommentRepository _documentCommentRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<DeleteDocumentCommentCommandHandler> _logger;

        public DeleteDocumentCommentCommandHandler(IDocumentCommentRepository _documentCommentRepository, IUnitOfWork<QMSDbContext> _uow, ILogger<DeleteDocumentCommentCommandHandler> _logger)
        {
            this._documentCommentRepository = _documentCommentRepository;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<bool>> Handle(DeleteDocumentCommentCommand request, CancellationToken cancellationToken)
        {

            var documentCommentEntity = await _documentCommentRepository.FindAsync(request.Id);
            if (documentCommentEntity != null)
            {
                _documentCommentRepository.Remove(documentCommentEntity);

                if (await _uow.SaveAsync() <= 0)
                {
                    _logger.LogError("Error while adding industry");
                    return ServiceResponse<bool>.Return500();
                }

                return ServiceResponse<bool>.ReturnResultWith200(true);
            }
            // Reached only when the lookup found nothing; no save is attempted on this path.
            return ServiceResponse<bool>.Return404();
        }
    }
}
