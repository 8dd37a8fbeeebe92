/*
 * Builds a VisualWorkflow from two lookups: first the instance by its Id, then its workflow with
 * the steps loaded. Each missing record gives a 404 with its own message. The result joins the
 * instance's Id and status with the workflow's name and steps.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// The diagram of a workflow instance: its workflow's name, its status and the workflow's steps in
    /// the order they were made.
    /// </summary>
    public class GetVisualWorkflowInstanceCommandHandler : IRequestHandler<GetVisualWorkflowInstanceCommand, ServiceResponse<VisualWorkflow>>
    {
        private IWorkflowInstanceRepository _workflowInstanceRepository;
        private IWorkflowRepository _workflowRepository;
        private IMapper _mapper;

        public GetVisualWorkflowInstanceCommandHandler(IWorkflowInstanceRepository _workflowInstanceRepository, IWorkflowRepository _workflowRepository, IMapper _mapper)
        {
            this._workflowInstanceRepository = _workflowInstanceRepository;
            this._workflowRepository = _workflowRepository;
            this._mapper = _mapper;
        }

        public async Task<ServiceResponse<VisualWorkflow>> Handle(GetVisualWorkflowInstanceCommand request, CancellationToken cancellationToken)
        {
            // The instance is read first because its WorkflowId decides which workflow is loaded
            // next.
            var instance = await _workflowInstanceRepository.All.FirstOrDefaultAsync(c => c.Id == request.WorkflowInstanceId, cancellationToken);
            if (instance == null)
            {
                return ServiceResponse<VisualWorkflow>.Return404("Workflow instance not found");
            }
            // The Include loads WorkflowSteps in the same query, so the steps are present for the
            // mapping below.
            var workflow = await _workflowRepository.All.Include(c => c.WorkflowSteps).FirstOrDefaultAsync(c => c.Id == instance.WorkflowId, cancellationToken);
            if (workflow == null)
            {
                return ServiceResponse<VisualWorkflow>.Return404("Workflow not found");
            }
            // Steps are sorted by CreatedAt before mapping, so the list follows creation order
            // rather than the order held in the collection.
            return ServiceResponse<VisualWorkflow>.ReturnResultWith200(new VisualWorkflow
            {
                WorkflowInstanceId = instance.Id,
                WorkflowName = workflow.Name,
                Status = instance.Status,
                WorkflowSteps = _mapper.Map<List<WorkflowStepDto>>(workflow.WorkflowSteps.OrderBy(c => c.CreatedAt))
            });
        }
    }
}
