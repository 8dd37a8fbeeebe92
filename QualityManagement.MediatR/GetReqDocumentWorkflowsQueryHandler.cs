/*
 * Returns, as bare DTOs without a response wrapper, the set-up workflows that have a transition
 * flagged both as first and as uploading a document version.
 */
using AutoMapper;

using MediatR;

using Microsoft.EntityFrameworkCore;

using QualityManagement.Data.Dto;
using QualityManagement.Repository;

using System.Linq.Dynamic.Core;

namespace QualityManagement.MediatR;

public class GetReqDocumentWorkflowsQueryHandler : IRequestHandler<GetReqDocumentWorkflowsQuery, List<WorkflowDto>>
{

    IWorkflowRepository _workflowRepository { get; }
    IMapper _mapper;

    public GetReqDocumentWorkflowsQueryHandler(IWorkflowRepository workflowRepository, IMapper _mapper)
    {
        this._workflowRepository = workflowRepository;
        this._mapper = _mapper;
    }

    public async Task<List<WorkflowDto>> Handle(GetReqDocumentWorkflowsQuery request, CancellationToken cancellationToken)
    {
        // A workflow with no transitions never matches, since Any is false; no ordering is
        // applied, so the row order is whatever the database returns.
        var Workflows = await _workflowRepository.All.Where(c => c.WorkflowTransitions.Any(d => d.IsFirstTransaction == true && d.IsUploadDocumentVersion == true) && c.IsWorkflowSetup == true).ToListAsync(cancellationToken);
        return _mapper.Map<List<WorkflowDto>>(Workflows);
    }
}
