using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

/// <summary>A reviewer's decision on an audit: its new status and the reason.</summary>
public class AddAuditReviewCommand : IRequest<ServiceResponse<AuditReviewerDto>>
{
    public Guid AuditId { get; set; }
    public AUDIT_STATUS Status { get; set; }
    public string? Comments { get; set; }
}

public class GetReviewersByAuditIdCommand : IRequest<ServiceResponse<List<AuditReviewerDto>>>
{
    public Guid AuditId { get; set; }
}
