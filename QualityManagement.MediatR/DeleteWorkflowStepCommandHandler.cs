/*
 * Deletes one workflow step by Id and then tells other connected users to refresh their workflow
 * settings. Handle looks the step up, returns 404 when it is absent, removes it, commits through
 * the unit of work, and returns 500 when the commit writes nothing. The SignalR broadcast runs
 * only after a successful commit, so clients are not told to refresh for a delete that did not
 * persist.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class DeleteWorkflowStepCommandHandler : IRequestHandler<DeleteWorkflowStepCommand, ServiceResponse<bool>>
    {
        private IUnitOfWork<QMSDbContext> _uow;
        private IWorkflowStepRepository _workflowStepRepository;
        private readonly IHubContext<UserHub, IHubClient> _hubContext;
        private readonly IConnectionMappingRepository _connectionMappingRepository;

        private readonly UserInfoToken _userInfo;

        public DeleteWorkflowStepCommandHandler(IUnitOfWork<QMSDbContext> _uow, IWorkflowStepRepository _workflowStepRepository, IHubContext<UserHub, IHubClient> hubContext, IConnectionMappingRepository connectionMappingRepository, UserInfoToken _userInfo)
        {
            this._uow = _uow;
            this._workflowStepRepository = _workflowStepRepository;
            _hubContext = hubContext;
            _connectionMappingRepository = connectionMappingRepository;
            this._userInfo = _userInfo;
        }
        public async Task<ServiceResponse<bool>> Handle(DeleteWorkflowStepCommand request, CancellationToken cancellationToken)
        {
            var workflowData = await _workflowStepRepository.FindAsync(request.Id);
            if (workflowData == null)
            {
                return ServiceResponse<bool>.Return404();
            }
            _workflowStepRepository.Remove(workflowData);
            // SaveAsync returns the number of written rows; zero or less means the removal did not
            // persist.
            if (await _uow.SaveAsync() <= 0) return ServiceResponse<bool>.Return500();
            // Notification errors are swallowed, so a failed broadcast never turns a committed
            // delete into an error response.
            try
            {
                // The caller's connection is looked up so the broadcast can skip the user who made
                // the change; if no connection is found for that user, no broadcast is sent.
                var sendUser = _connectionMappingRepository.GetUserInfoById(_userInfo.Id);
                if (sendUser != null)
                    await _hubContext.Clients.AllExcept(new List<string> { sendUser.ConnectionId }).RefreshWorkflowSettings();
            }
            catch (Exception)
            { }
            return ServiceResponse<bool>.ReturnResultWith200(true);
        }
    }
}
