/*
 * Deletes a single complaint comment. It looks the comment up by id and returns 404 when it is
 * absent; otherwise it removes the comment and commits through the unit of work. A successful
 * commit answers 200 with true. A negative save result or any exception answers 500, and
 * exceptions are also logged.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;


namespace QualityManagement.MediatR
{
    public class DeleteComplaintCommentCommandHandler : IRequestHandler<DeleteComplaintCommentCommand, ServiceResponse<bool>>
    {
        private IComplaintCommentRepository _complaintCommentRepository;
        private IUnitOfWork<QMSDbContext> _uow;
        private ILogger<DeleteComplaintCommentCommandHandler> _logger;
        public DeleteComplaintCommentCommandHandler(IComplaintCommentRepository complaintCommentRepository, IUnitOfWork<QMSDbContext> _uow, ILogger<DeleteComplaintCommentCommandHandler> _logger)
        {
            _complaintCommentRepository = complaintCommentRepository;
            this._uow = _uow;
            this._logger = _logger;
        }
        public async Task<ServiceResponse<bool>> Handle(DeleteComplaintCommentCommand request, CancellationToken cancellationToken)
        {
            try
            {

                // Remove takes the entity itself, so the row is loaded first; this also lets a
                // missing id answer 404 instead of failing at save time.
                var entity = await _complaintCommentRepository.All.FirstOrDefaultAsync(c => c.Id == request.Id);
                if (entity == null) { return ServiceResponse<bool>.Return404(); }

                _complaintCommentRepository.Remove(entity);
                // Nothing is deleted until SaveAsync commits, and only a negative return is
                // treated as failure.
                if (await _uow.SaveAsync(cancellationToken) < 0) { return ServiceResponse<bool>.Return500(); }

                return ServiceResponse<bool>.ReturnResultWith200(true);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while deleting ComplaintComment");
                return ServiceResponse<bool>.Return500("Error while deleting ComplaintComment");
            }
        }
    }
}
