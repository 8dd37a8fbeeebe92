/*
 * Answers GetAllAuditCommand by handing its AuditResource unchanged to the audit repository's
 * GetAudits and returning that AuditList as it is, with no mapping or wrapping.
 */
using MediatR;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllAuditCommandHandler : IRequestHandler<GetAllAuditCommand, AuditList>
    {
        readonly IAuditRepository _auditRepository;
        public GetAllAuditCommandHandler(IAuditRepository auditRepository)
        {
            _auditRepository = auditRepository;
        }

        public async Task<AuditList> Handle(GetAllAuditCommand request, CancellationToken cancellationToken)
        {
            // Any filtering, paging or ordering happens inside GetAudits. This handler adds none.
            return await _auditRepository.GetAudits(request.auditResource);
        }
    }
}
