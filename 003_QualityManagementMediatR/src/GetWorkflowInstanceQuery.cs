using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System;
using static QualityManagement.Repository.ConfigEnum;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Fetches one workflow instance by its own Id, returned as a DTO.
    /// </summary>
    public class GetWorkflowInstanceQuery : IRequest<ServiceResponse<WorkflowInstanceDto>>
    {
        public Guid Id { get; set; }
    }
}
