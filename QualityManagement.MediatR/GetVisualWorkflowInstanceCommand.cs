/*
 * A MediatR request that carries one workflow instance id. Its handler answers with a
 * ServiceResponse wrapping a VisualWorkflow.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System;

namespace QualityManagement.MediatR
{
    public class GetVisualWorkflowInstanceCommand : IRequest<ServiceResponse<VisualWorkflow>>
    {
        public Guid WorkflowInstanceId { get; set; }
    }
}
