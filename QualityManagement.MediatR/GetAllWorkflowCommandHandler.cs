/*
 * Answers a request for every workflow by loading all workflow rows from the repository, newest
 * creation date first, mapping them to DTOs and wrapping the list in a 200 success response.
 */
using AutoMapper;

using MediatR;

using Microsoft.EntityFrameworkCore;

using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

using System.Linq.Dynamic.Core;

namespace QualityManagement.MediatR;

public class GetAllWorkflowCommandHandler : IRequestHandler<GetAllWorkflowQuery, ServiceResponse<List<WorkflowDto>>>
{

    IWorkflowRepository _workflowRepository { get; }
    IMapper _mapper;

    public GetAllWorkflowCommandHandler(IWorkflowRepository _workflowRepository, IMapper _mapper)
    {
        this._workflowRepository = _workflowRepository;
        this._mapper = _mapper;
    }

    public async Task<ServiceResponse<List<WorkflowDto>>> Handle(GetAllWorkflowQuery request, CancellationToken cancellationToken)
    {
        // The whole table is read with no filter or paging; an empty table gives an empty list
        // rather than an error.
        var Workflows = await _workflowRepository.All.OrderByDescending(c => c.CreatedDate).ToListAsync(cancellationToken);
        return ServiceResponse<List<WorkflowDto>>.ReturnResultWith200(_mapper.Map<List<WorkflowDto>>(Workflows));
    }
}
