/*
 * AutoMapper profile for workflows, steps and instances to DTOs, and for step data DTOs back into
 * step entities, by member name.
 */
using AutoMapper;
using QualityManagement.Data;
using QualityManagement.Data.Dto;

namespace QualityManagement.API.Mapping
{
    public class WorkflowProfile : Profile
    {
        public WorkflowProfile()
        {
            CreateMap<Workflow, WorkflowDto>();
            CreateMap<WorkflowStep, WorkflowStepDto>();
            CreateMap<WorkflowStepDataDto, WorkflowStep>();
            CreateMap<WorkflowInstance, WorkflowInstanceDto>();
        }
    }
}
