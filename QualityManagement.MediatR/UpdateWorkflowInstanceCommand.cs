/*
 * Carries a workflow instance Id with its workflow, document, user and target status for an update
 * that returns the instance DTO.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System;

namespace QualityManagement.MediatR
{
    public class UpdateWorkflowInstanceCommand : IRequest<ServiceResponse<WorkflowInstanceDto>>
    {
        public Guid Id { get; set; }
        public Guid WorkflowId { get; set; }
        public Guid DocumentId { get; set; }
        public Guid UserId { get; set; }
        public QualityManagement.Data.WorkflowInstanceStatus Status { get; set; }
    }

}
