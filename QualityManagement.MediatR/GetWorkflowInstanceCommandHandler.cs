/*
 * Loads one workflow instance by its primary id and returns it mapped to WorkflowInstanceDto
 * through AutoMapper, wrapped in a 200 ServiceResponse; when no row matches, the response is a 409
 * with a not-found message instead of a DTO.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetWorkflowInstanceCommandHandler : IRequestHandler<GetWorkflowInstanceQuery, ServiceResponse<WorkflowInstanceDto>>
    {
        private IWorkflowInstanceRepository _workflowInstanceRepository;
        private IMapper _mapper;

        public GetWorkflowInstanceCommandHandler(IWorkflowInstanceRepository _workflowInstanceRepository, IMapper _mapper)
        {
            this._workflowInstanceRepository = _workflowInstanceRepository;
            this._mapper = _mapper;
        }

        public async Task<ServiceResponse<WorkflowInstanceDto>> Handle(GetWorkflowInstanceQuery request, CancellationToken cancellationToken)
        {
            // FirstOrDefaultAsync yields null rather than throwing when no id matches, which the
            // check below relies on.
            var workflowInstance = await _workflowInstanceRepository.All.FirstOrDefaultAsync(w => w.Id == request.Id);
            if (workflowInstance == null)
            {
                return ServiceResponse<WorkflowInstanceDto>.Return409("Not found");
            }

            // Mapping happens after the null check, so the mapper never receives a null instance.
            return (ServiceResponse<WorkflowInstanceDto>.ReturnResultWith200(_mapper.Map<WorkflowInstanceDto>(workflowInstance)));
        }

    }
}
