/*
 * Fetches a single workflow step by Id and returns it mapped to a DTO with a 200 response.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetWorkflowStepCommandHandler : IRequestHandler<GetWorkflowStepQuery, ServiceResponse<WorkflowStepDto>>
    {
        private IWorkflowStepRepository _workflowStepRepository;
        private IMapper _mapper;

        public GetWorkflowStepCommandHandler(IWorkflowStepRepository _workflowStepRepository, IMapper _mapper)
        {
            this._workflowStepRepository = _workflowStepRepository;
            this._mapper = _mapper;
        }
        public async Task<ServiceResponse<WorkflowStepDto>> Handle(GetWorkflowStepQuery request, CancellationToken cancellationToken)
        {
            var data = await _workflowStepRepository.FindAsync(request.Id);
            if (data == null)
            {
                // A missing step produces a failure response carrying the message "Not found"
                // rather than a mapped DTO, so callers should check the response status before
                // reading data.
                return ServiceResponse<WorkflowStepDto>.Return409("Not found");
            }
            // AutoMapper builds the DTO only after the null check, so Map never receives a null
            // entity here.
            return ServiceResponse<WorkflowStepDto>.ReturnResultWith200(_mapper.Map<WorkflowStepDto>(data));

        }
    }
}
