namespace QualityManagement.MediatR;

using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using System;

public class AddNonConformanceCommand : IRequest<ServiceResponse<NonConformanceDto>>
{
    #region [ Feild ]

    public string? Title { get; set; }
    public Guid ReportedById { get; set; }
    public Guid? DepartmentId { get; set; }
    public string? Description { get; set; }
    public string NcNumber { get; set; } = null!;
    public NonConformanceSeverity Severity { get; set; }
    public NonConformanceStatus Status { get; set; }
    public DateTime? ClosedDate { get; set; }
    /// <summary>
    /// Nullable is AuditId for Audit-triggered NCs, null for simple NCs
    /// </summary>
    public Guid? AuditId { get; set; }
    /// <summary>
    /// Nullable is AuditResponseId for Audit-triggered NCs, null for simple NCs
    /// </summary>
    public Guid? AuditResponseId { get; set; }

    #endregion [ Feild ]
}
