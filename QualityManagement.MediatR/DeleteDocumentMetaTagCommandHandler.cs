/*
 * Deletes a document meta tag by id. A lookup that finds nothing returns 404 before any change is
 * made. Otherwise the tag goes to the repository's Delete and the unit of work commits it. A
 * commit result of zero or less gives 500, and success gives true with 200.
 */
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class DeleteDocumentMetaTagCommandHandler : IRequestHandler<DeleteDocumentMetaTagCommand, ServiceResponse<bool>>
    {
        private readonly IDocumentMetaTagRepository _documentMetaTagRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;

        public DeleteDocumentMetaTagCommandHandler(IDocumentMetaTagRepository _documentMetaTagRepository, IUnitOfWork<QMSDbContext> _uow)
        {
            this._documentMetaTagRepository = _documentMetaTagRepository;
            this._uow = _uow;
        }

        public async Task<ServiceResponse<bool>> Handle(DeleteDocumentMetaTagCommand request, CancellationToken cancellationToken)
        {
            var documentMetaTag = await _documentMetaTagRepository.FindAsync(request.Id);
            if (documentMetaTag == null)
            {
                return ServiceResponse<bool>.Return404();
            }

            // delete
            _documentMetaTagRepository.Delete(documentMetaTag);
            // A result of zero or below, even after the tag was found, is reported as a server
            // error rather than as not-found.
            if (await _uow.SaveAsync() <= 0)
            {
                return ServiceResponse<bool>.Return500();
            }
            return ServiceResponse<bool>.ReturnResultWith200(true);
        }
    }
}
