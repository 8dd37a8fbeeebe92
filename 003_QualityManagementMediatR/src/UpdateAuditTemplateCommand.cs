using QualityManagement.Data.Entities;
using QualityManagement.Data;
using QualityManagement.Helper;
using MediatR;
using Microsoft.Extensions.Configuration;
using AutoMapper;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR;

public class UpdateAuditTemplateCommand : IRequest<ServiceResponse<AuditTemplateDto>>
{
    public required Guid Id { get; set; }
    public required string Name { get; set; }
    public string Description { get; set; }
    public string IconName { get; set; }
    public AUDIT_TYPE AuditType { get; set; }
    public Guid? DepartmentId { get; set; }
    public List<AuditTemplateQuestionDto> Questions { get; set; }
}
