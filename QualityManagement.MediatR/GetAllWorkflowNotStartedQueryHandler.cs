/*
 * Lists the workflows that could still be started on a document. It first collects the ids of
 * workflows that already have an active instance for the requested document. It then returns every
 * workflow marked as set up whose id is not among them, mapped to WorkflowDto in a 200 response.
 * Only active instances block a workflow; instances in any other status do not.
 */
using AutoMapper;

using MediatR;

using Microsoft.EntityFrameworkCore;

using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetAllWorkflowNotStartedQueryHandler : IRequestHandler<GetAllWorkflowNotStartedQuery, ServiceResponse<List<WorkflowDto>>>
{

    IWorkflowRepository _workflowRepository;
    IWorkflowInstanceRepository _workflowInstanceRepository;
    IMapper _mapper;

    public GetAllWorkflowNotStartedQueryHandler(IWorkflowRepository workflowRepository, IWorkflowInstanceRepository workflowInstanceRepository, IMapper _mapper)
    {
        this._workflowRepository = workflowRepository;
        this._mapper = _mapper;
        _workflowInstanceRepository =    workflowInstanceRepository;
    }

    public async Task<ServiceResponse<List<WorkflowDto>>> Handle(GetAllWorkflowNotStartedQuery request, CancellationToken cancellationToken)
    {
        List<Workflow> Workflows;
        // Only the workflow ids are selected, so this query does not load the full instance rows.
        var activeWorkflowIds = await _workflowInstanceRepository.All.
                                        Where(c =>  c.Status==WorkflowInstanceStatus.Active && c.DocumentId == request.DocumentId)
                                        .Select(c => c.WorkflowId)
                                        .ToListAsync(cancellationToken);


        // Both branches give the same set. The empty case just leaves out the Contains filter,
        // since an empty list would exclude nothing.
        if (activeWorkflowIds.Count == 0)
        {
            Workflows = await _workflowRepository.All.Where(c => c.IsWorkflowSetup == true).ToListAsync(cancellationToken);
        }
        else
        {
            // For example, if workflows A, B and C are set up and A has an active instance on this
            // document, the result is B and C.
            Workflows = await _workflowRepository.All.Where(c => activeWorkflowIds.Contains(c.Id) == false && c.IsWorkflowSetup == true).ToListAsync(cancellationToken);
        }


        return ServiceResponse<List<WorkflowDto>>.ReturnResultWith200(_mapper.Map<List<WorkflowDto>>(Workflows));
    }
}
