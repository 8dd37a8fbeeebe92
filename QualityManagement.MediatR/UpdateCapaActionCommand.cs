/*
 * Carries the new values for one CAPA action, found by Id. The handler maps these fields onto the
 * stored entity, and a Status of Completed also stamps the action's completion time.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class UpdateCapaActionCommand : IRequest<ServiceResponse<CapaActionDto>>
{
    public Guid Id { get; set; }
    public string? ActionDescription { get; set; }
    public Guid? AssignToId { get; set; }
    public DateTime? DueDate { get; set; }
    public CapaActionStatus Status { get; set; }
}
