/*
 * Carries a list of step data to update as workflow steps; the reply is a list of step DTOs.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System.Collections.Generic;

namespace QualityManagement.MediatR
{
    public class UpdateWorkflowStepCommand : IRequest<ServiceResponse<List<WorkflowStepDto>>>
    {
        public List<WorkflowStepDataDto> WorkflowSteps { get; set; }
    }
}
