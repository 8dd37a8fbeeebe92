/*
 * Carries a workflow Id for a workflow instance lookup whose reply is a bool service response.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System;

namespace QualityManagement.MediatR
{
    public class GetWorkflowInstanceByWorkflowIdQuery : IRequest<ServiceResponse<bool>>
    {
        public Guid WorkflowId { get; set; }
    }
}
