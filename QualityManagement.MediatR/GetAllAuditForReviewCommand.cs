/*
 * MediatR request and handler that pass the request's audit resource straight to the audit
 * repository's review query and return its AuditList as is. The handler adds no filtering, paging,
 * validation or error handling of its own, so the repository decides what is returned.
 */
using MediatR;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllAuditForReviewCommand : IRequest<AuditList>
    {
        public AuditResource auditResource { get; set; }
    }

    public class GetAllAuditForReviewCommandHandler : IRequestHandler<GetAllAuditForReviewCommand, AuditList>
    {
        readonly IAuditRepository _auditRepository;
        public GetAllAuditForReviewCommandHandler(IAuditRepository auditRepository)
        {
            _auditRepository = auditRepository;
        }

        public async Task<AuditList> Handle(GetAllAuditForReviewCommand request, CancellationToken cancellationToken)
        {
            return await _auditRepository.GetAuditForReview(request.auditResource);
        }
    }
}
