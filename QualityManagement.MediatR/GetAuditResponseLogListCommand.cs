/*
 * Carries the filter and paging resource for a query of audit response logs.
 */
using QualityManagement.Data.Resources;
using QualityManagement.Repository;
using MediatR;

namespace QualityManagement.MediatR;
public class GetAuditResponseLogListCommand : IRequest<AuditResponseLogList>
{

    public AuditResponseResource AuditResponseResource { get; set; }

}
