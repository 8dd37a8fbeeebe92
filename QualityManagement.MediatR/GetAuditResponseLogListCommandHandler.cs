/*
 * Answers the audit response log query by passing the request's resource straight to the log
 * repository and returning its list unchanged; any filtering or paging happens inside
 * GetAuditResponseLogs.
 */
using QualityManagement.Repository;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR;
public class GetAuditResponseLogListCommandHandler : IRequestHandler<GetAuditResponseLogListCommand, AuditResponseLogList>
{ 
    private readonly IAuditResponseLogRepository _auditResponseLogRepository;

    public GetAuditResponseLogListCommandHandler(IAuditResponseLogRepository auditResponseLogRepository)
    {
        _auditResponseLogRepository = auditResponseLogRepository;
    }


    public async Task<AuditResponseLogList> Handle(GetAuditResponseLogListCommand request, CancellationToken cancellationToken)
    {
        return await _auditResponseLogRepository.GetAuditResponseLogs(request.AuditResponseResource);
    }

}
