/*
 * Carries what a new audit template needs: its name and audit type, an optional description, icon
 * and department, and its questions. The questions start as an empty list when none are sent.
 */
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

public class AddAuditTemplateCommand : IRequest<ServiceResponse<AuditTemplateDto>>
{
    public string Name { get; set; }
    public string? Description { get; set; }
    public string? IconName { get; set; }
    public AUDIT_TYPE AuditType { get; set; }
    public Guid? DepartmentId { get; set; }
    public List<AuditTemplateQuestionDto> Questions { get; set; } = new();
}
