/*
 * Parameterless request for all workflow steps, answered with a list of step DTOs.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System.Collections.Generic;

namespace QualityManagement.MediatR
{
    public class GetAllWorkflowStepQuery : IRequest<ServiceResponse<List<WorkflowStepDto>>>
    {
    }
}
