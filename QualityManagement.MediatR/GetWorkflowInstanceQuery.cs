/*
 * Requests one workflow instance by its Id, answered with a workflow instance DTO.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System;

namespace QualityManagement.MediatR
{
    public class GetWorkflowInstanceQuery : IRequest<ServiceResponse<WorkflowInstanceDto>>
    {
        public Guid Id { get; set; }
    }
}
