/*
 * Answers whether any workflow instance exists for a given workflow id. The handler queries the
 * instance repository for the first row whose WorkflowId matches. It returns true with 200 when
 * one is found, and a 409 response carrying a not-found message otherwise.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetWorkflowInstanceByWorkflowIdCommandHandler : IRequestHandler<GetWorkflowInstanceByWorkflowIdQuery, ServiceResponse<bool>>
    {
        private IWorkflowInstanceRepository _workflowInstanceRepository;

        public GetWorkflowInstanceByWorkflowIdCommandHandler(IWorkflowInstanceRepository _workflowInstanceRepository)
        {
            this._workflowInstanceRepository = _workflowInstanceRepository;
        }

        public async Task<ServiceResponse<bool>> Handle(GetWorkflowInstanceByWorkflowIdQuery request, CancellationToken cancellationToken)
        {
            // Any match is enough, and which row comes first does not matter, because the handler
            // returns true rather than the instance.
            var workflowInstance = await _workflowInstanceRepository.All.FirstOrDefaultAsync(w => w.WorkflowId == request.WorkflowId);
            if (workflowInstance == null)
            {
                return ServiceResponse<bool>.Return409("Not found");
            }

            return ServiceResponse<bool>.ReturnResultWith200(true);
        }
    }
}
