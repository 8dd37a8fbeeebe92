/*
 * Deletes a workflow unless a live document still uses it, then tells the other connected clients
 * to reload their workflow settings. The check, delete and save happen first. The SignalR
 * broadcast runs only after the save succeeded and cannot change the result.
 */
using AutoMapper;

using MediatR;

using Microsoft.AspNetCore.SignalR;

using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;


namespace QualityManagement.MediatR;

public class DeleteWorkflowCommandHandler : IRequestHandler<DeleteWorkflowCommand, ServiceResponse<bool>>
{
    IDocumentRepository _documentRepository { get; }
    IUnitOfWork<QMSDbContext> _uow { get; }
    IWorkflowRepository _workflowRepository { get; }
    private readonly IHubContext<UserHub, IHubClient> _hubContext;
    private readonly IConnectionMappingRepository _connectionMappingRepository;
    private readonly UserInfoToken _userInfo;

    public DeleteWorkflowCommandHandler(IDocumentRepository _documentRepository, IUnitOfWork<QMSDbContext> _uow, IWorkflowRepository _workflowRepository, IHubContext<UserHub, IHubClient> hubContext, IConnectionMappingRepository connectionMappingRepository, UserInfoToken _userInfo)
    {
        this._documentRepository = _documentRepository;
        this._uow = _uow;
        this._workflowRepository = _workflowRepository;
        _hubContext = hubContext;
        _connectionMappingRepository = connectionMappingRepository;
        this._userInfo = _userInfo;
    }

    public async Task<ServiceResponse<bool>> Handle(DeleteWorkflowCommand request, CancellationToken cancellationToken)
    {

        var result = await _workflowRepository.FindAsync(request.Id);

        if (result == null)
        {
            return ServiceResponse<bool>.Return404();
        }
        // Documents marked deleted are ignored, so a workflow used only by deleted documents can
        // still be removed; any other document with an instance of this workflow blocks the delete
        // with 409.
        var HasWorkflow = _documentRepository.All.Any(c => c.IsDeleted == false && c.WorkflowInstances.Any(w => w.WorkflowId == request.Id));
        if (HasWorkflow)
        {
            return new ServiceResponse<bool>() { StatusCode = 409, Errors = new List<string>() { "Workflow can not be deleted. Document is assigned to this workflow." } };
        }

        _workflowRepository.Delete(result);
        var affectedRows = await _uow.SaveAsync();
        // Zero or fewer affected rows means the delete did not take effect, so 500 is returned and
        // no broadcast is sent.
        if (affectedRows <= 0)
        {
            return ServiceResponse<bool>.Return500();
        }
        // Failures while notifying are caught and ignored, so once the delete is saved the
        // response is 200 whatever happens to the broadcast.
        try
        {
            // The caller's own connection is looked up so the broadcast can skip it; if the caller
            // has no mapped connection, no client is notified at all.
            var Connection = _connectionMappingRepository.GetUserInfoById(_userInfo.Id);
            if (Connection != null)
            {
                await _hubContext.Clients.AllExcept(new List<string>() { Connection.ConnectionId }).RefreshWorkflowSettings();
            }
        }
        catch (Exception c)
        {

          
        }


        return ServiceResponse<bool>.ReturnResultWith200(true);
    }
}
