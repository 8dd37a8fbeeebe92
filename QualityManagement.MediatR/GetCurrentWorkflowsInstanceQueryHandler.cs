/*
 * Lists the active workflow instances for display. A single EF Core query joins each instance to
 * its workflow and its document, keeps only instances with status Active, and orders them by
 * UpdatedAt, newest first. It projects ids, names and the update time into CurrentWorkflowDataDto,
 * and the list is returned with status 200.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// The active workflow instances, with the names of their workflows and documents, latest first.
    /// </summary>
    public class GetCurrentWorkflowsInstanceQueryHandler : IRequestHandler<GetCurrentWorkflowsInstanceQuery, ServiceResponse<List<CurrentWorkflowDataDto>>>
    {
        private IWorkflowInstanceRepository _workflowInstanceRepository;
        private IWorkflowRepository _workflowRepository;
        private IDocumentRepository _documentRepository;

        public GetCurrentWorkflowsInstanceQueryHandler(IWorkflowInstanceRepository _workflowInstanceRepository, IWorkflowRepository _workflowRepository, IDocumentRepository _documentRepository)
        {
            this._workflowInstanceRepository = _workflowInstanceRepository;
            this._workflowRepository = _workflowRepository;
            this._documentRepository = _documentRepository;
        }

        public async Task<ServiceResponse<List<CurrentWorkflowDataDto>>> Handle(GetCurrentWorkflowsInstanceQuery request, CancellationToken cancellationToken)
        {
            // These are inner joins, so an instance whose workflow or document row cannot be found
            // is left out of the result. The join, filter, ordering and projection all run in the
            // database in one query.
            var result = await (from i in _workflowInstanceRepository.All
                                join w in _workflowRepository.All on i.WorkflowId equals w.Id
                                join d in _documentRepository.All on i.DocumentId equals d.Id
                                where i.Status == WorkflowInstanceStatus.Active
                                orderby i.UpdatedAt descending
                                select new CurrentWorkflowDataDto
                                {
                                    // Id is the instance's id; the workflow's and the document's
                                    // ids are carried separately in WorkflowId and DocumentId.
                                    Id = i.Id,
                                    WorkflowId = w.Id,
                                    WorkflowName = w.Name,
                                    DocumentId = d.Id,
                                    DocumentName = d.Name,
                                    UpdatedAt = i.UpdatedAt
                                }).ToListAsync(cancellationToken);
            return ServiceResponse<List<CurrentWorkflowDataDto>>.ReturnResultWith200(result);
        }
    }
}
