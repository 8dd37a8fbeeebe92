/*
 * Deletes one complaint attachment record by its id. The handler looks up the record and returns
 * 404 if it is absent. Otherwise it removes the record and saves. A save reporting zero or fewer
 * affected rows returns 500, and any exception is logged and also returns 500. The handler itself
 * makes no call to a storage service.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class DeleteComplaintAttachmentCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }

    public class DeleteComplaintAttachmentCommandHandler : IRequestHandler<DeleteComplaintAttachmentCommand, ServiceResponse<bool>>
    {
        private IComplaintAttchmentRepository _complaintAttchmentRepository;
        private IUnitOfWork<QMSDbContext> _uow;
        private ILogger<DeleteComplaintAttachmentCommandHandler> _logger;

        public DeleteComplaintAttachmentCommandHandler(IComplaintAttchmentRepository _complaintAttchmentRepository, IUnitOfWork<QMSDbContext> _uow, ILogger<DeleteComplaintAttachmentCommandHandler> _logger)
        {
            this._complaintAttchmentRepository = _complaintAttchmentRepository;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<bool>> Handle(DeleteComplaintAttachmentCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The id is the attachment's own id, not the complaint id.
                var entity = await _complaintAttchmentRepository.FindAsync(request.Id);

                if (entity == null)
                {
                    return ServiceResponse<bool>.ReturnFailed(404, "ComplaintAttachment not found.");
                }

                _complaintAttchmentRepository.Remove(entity);
                // Unlike the add handler, zero affected rows also counts as a failure here. An id
                // that is found but not actually deleted therefore yields 500, not 200.
                if (await _uow.SaveAsync() <= 0)
                {
                    return ServiceResponse<bool>.ReturnFailed(500, "Error while deleting Complaint Attachment.");
                }
                return ServiceResponse<bool>.ReturnResultWith200(true);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while deleting Complaint attachment.");
                return ServiceResponse<bool>.ReturnFailed(500, "Error while deleting Complaint Attachments.");
            }
        }
    }
}
