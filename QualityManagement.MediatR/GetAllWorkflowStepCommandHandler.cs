/*
 * Returns every workflow step as DTOs ordered by creation time. Handle reads the whole repository
 * set, maps it with AutoMapper and sorts the mapped list in memory, answering 200 even when the
 * set is empty.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetAllWorkflowStepCommandHandler : IRequestHandler<GetAllWorkflowStepQuery, ServiceResponse<List<WorkflowStepDto>>>
    {
        private IWorkflowStepRepository _workflowStepRepository;
        private IMapper _mapper;
        public GetAllWorkflowStepCommandHandler(IWorkflowStepRepository _workflowStepRepository, IMapper _mapper)
        {
            this._workflowStepRepository = _workflowStepRepository;
            this._mapper = _mapper;
        }
        public async Task<ServiceResponse<List<WorkflowStepDto>>> Handle(GetAllWorkflowStepQuery request, CancellationToken cancellationToken)
        {
            var list = await _workflowStepRepository.All.ToListAsync(cancellationToken);
            var data = _mapper.Map<List<WorkflowStepDto>>(list);
            // The sort runs after mapping, in memory, ascending by CreatedAt; OrderBy is stable,
            // so steps with equal timestamps keep their loaded order.
            data = data.OrderBy(c => c.CreatedAt).ToList();
            return ServiceResponse<List<WorkflowStepDto>>.ReturnResultWith200(data);
        }
    }
}
