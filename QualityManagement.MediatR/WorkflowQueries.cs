using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class GetAllWorkflowQuery : IRequest<ServiceResponse<List<WorkflowDto>>>
    {
    }

    /// <summary>The set-up workflows that have no active instance on the document.</summary>
    public class GetAllWorkflowNotStartedQuery : IRequest<ServiceResponse<List<WorkflowDto>>>
    {
        public Guid DocumentId { get; set; }
    }

    /// <summary>The set-up workflows whose first transition asks for a new document version.</summary>
    public class GetReqDocumentWorkflowsQuery : IRequest<List<WorkflowDto>>
    {
    }

    public class DeleteWorkflowCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }
}
