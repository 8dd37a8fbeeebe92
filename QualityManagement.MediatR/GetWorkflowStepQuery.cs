/*
 * Requests a single workflow step by its Id, answered with one step DTO.
 */
using MediatR;
using System;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class GetWorkflowStepQuery : IRequest<ServiceResponse<WorkflowStepDto>>
    {
        public Guid Id { get; set; }
    }
}
