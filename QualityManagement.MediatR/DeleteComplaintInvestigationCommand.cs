/*
 * Defines the command carrying a complaint investigation's id, and the handler that removes that
 * record and saves the change.
 */
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class DeleteComplaintInvestigationCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }

    public class DeleteComplaintInvestigationCommandHandler : IRequestHandler<DeleteComplaintInvestigationCommand, ServiceResponse<bool>>
    {
        private readonly IComplaintInvestigationRepository _complaintInvestigationRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;

        public DeleteComplaintInvestigationCommandHandler(IComplaintInvestigationRepository complaintInvestigationRepository, IUnitOfWork<QMSDbContext> uow)
        {
            _complaintInvestigationRepository = complaintInvestigationRepository;
            _uow = uow;
        }

        public async Task<ServiceResponse<bool>> Handle(DeleteComplaintInvestigationCommand request, CancellationToken cancellationToken)
        {
            // FindAsync resolves the id as a key; an unknown id stops here with 404 and nothing is
            // removed.
            var entity = await _complaintInvestigationRepository.FindAsync(request.Id);
            if (entity == null)
            {
                return ServiceResponse<bool>.Return404("Complaint Investigation not found");
            }
            _complaintInvestigationRepository.Remove(entity);
            // A save that reports zero affected rows also counts as failure here, so 500 is
            // returned unless the removal changed at least one row; exceptions are not caught and
            // propagate.
            if (await _uow.SaveAsync(cancellationToken) <= 0)
            {
                return ServiceResponse<bool>.Return500();
            }
            return ServiceResponse<bool>.ReturnResultWith200(true);
        }
    }
}
