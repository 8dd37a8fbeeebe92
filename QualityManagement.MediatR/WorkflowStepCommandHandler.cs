/*
 * Two MediatR handlers maintain the steps of a workflow. Adding replaces the workflow's whole step
 * list: old steps and all of its transitions are removed, the incoming steps get fresh ids and
 * timestamps, and everything is written by one save. Updating renames existing steps in place.
 * After a successful save, each handler pushes RefreshWorkflowSettings over SignalR to every
 * client except the caller's own connection, then returns the steps as DTOs sorted by creation
 * time with a 201 response.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class AddWorkflowStepCommandHandler : IRequestHandler<AddWorkflowStepCommand, ServiceResponse<List<WorkflowStepDto>>>
    {
        private IWorkflowStepRepository _workflowStepRepository;
        private IWorkflowRepository _workflowRepository;
        private IUnitOfWork<QMSDbContext> _uow;
        private IMapper _mapper;

        private readonly IHubContext<UserHub, IHubClient> _hubContext;
        private readonly IConnectionMappingRepository _UsersConnection;
        private readonly UserInfoToken _userInfo;

        private readonly IWorkflowTransitionRepository _workflowTransitionRepository;

        public AddWorkflowStepCommandHandler(IWorkflowStepRepository _workflowStepRepository, IWorkflowRepository _workflowRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, IHubContext<UserHub, IHubClient> hubContext, IConnectionMappingRepository connectionMappingRepository, IWorkflowTransitionRepository _workflowTransitionRepository, UserInfoToken _userInfo)
        {
            this._workflowStepRepository = _workflowStepRepository;
            this._workflowRepository = _workflowRepository;
            this._uow = _uow;
            this._mapper = _mapper;
            this._hubContext = hubContext;
            _UsersConnection = connectionMappingRepository;
            this._workflowTransitionRepository = _workflowTransitionRepository;
            this._userInfo = _userInfo;
        }

        public async Task<ServiceResponse<List<WorkflowStepDto>>> Handle(AddWorkflowStepCommand request, CancellationToken cancellationToken)
        {
            // The workflow id is taken from the first step, and the other steps' WorkflowId values
            // are not checked. An empty list gives a null id, which the lookup is not expected to
            // match, so the call ends with 404.
            var workflowId = request.WorkflowSteps.FirstOrDefault()?.WorkflowId;
            var isworkflowExist = await _workflowRepository.FindBy(c => c.Id == workflowId).FirstOrDefaultAsync();
            if (isworkflowExist == null)
            {
                return ServiceResponse<List<WorkflowStepDto>>.Return404();
            }

            var entities = _mapper.Map<List<WorkflowStep>>(request.WorkflowSteps);

            // Removing every existing step and transition makes this a full replacement: a
            // workflow that had steps A, B and C and receives A and B ends with just the new A and
            // B and no transitions.
            var workflowOldSteps = _workflowStepRepository.All.Where(s => s.WorkflowId == workflowId).ToList();
            if (workflowOldSteps.Count > 0)
                _workflowStepRepository.RemoveRange(workflowOldSteps);
            
            var transistions = _workflowTransitionRepository.All.Where(s => s.WorkflowId == workflowId).ToList();
            if (transistions.Count > 0)
                _workflowTransitionRepository.RemoveRange(transistions);

            // Ids are regenerated for every step, overwriting any id the client sent, so added
            // rows do not reuse the ids of rows being removed in the same save.
            for (int i = 0; i < entities.Count; i++)
            {
                var newStepId = Guid.NewGuid();
                entities[i].Id = newStepId;
                entities[i].CreatedAt = DateTime.UtcNow;
                entities[i].UpdatedAt = DateTime.UtcNow;
            }

            _workflowStepRepository.AddRange(entities);


            // Removals and additions stay pending until this single SaveAsync; a non-positive
            // count is answered with 500.
            int result = await _uow.SaveAsync();
            if (result <= 0)
            {
                return ServiceResponse<List<WorkflowStepDto>>.Return500();
            }

            // Notification is best effort: any exception from the lookup or the broadcast is
            // swallowed, so the saved change still returns 201, and a caller with no mapped
            // connection triggers no broadcast at all.
            try
            {

                var senderUserInfo = _UsersConnection.GetUserInfoById(_userInfo.Id);
                if (senderUserInfo != null)
                {
                    await _hubContext.Clients.AllExcept(new[] { senderUserInfo.ConnectionId }).RefreshWorkflowSettings();

                }

            }
            catch (Exception)
            {

            }

            var steps = _mapper.Map<List<WorkflowStepDto>>(entities);
            // OrderBy is stable and the timestamps were taken in loop order, so the result
            // generally keeps the request order even when stamps tie.
            steps = steps.OrderBy(c => c.CreatedAt).ToList();
            return ServiceResponse<List<WorkflowStepDto>>.ReturnResultWith201(steps);
        }
    }

    public class UpdateWorkflowStepCommandHandler : IRequestHandler<UpdateWorkflowStepCommand, ServiceResponse<List<WorkflowStepDto>>>
    {
        private IWorkflowStepRepository _workflowStepRepository;
        private IUnitOfWork<QMSDbContext> _uow;
        private IMapper _mapper;


        private readonly IHubContext<UserHub, IHubClient> _hubContext;
        private readonly IConnectionMappingRepository _UsersConnection;
        private readonly UserInfoToken _userInfo;
        public UpdateWorkflowStepCommandHandler(IWorkflowStepRepository _workflowStepRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, IHubContext<UserHub, IHubClient> hubContext, IConnectionMappingRepository connectionMappingRepository, UserInfoToken _userInfo)
        {
            this._workflowStepRepository = _workflowStepRepository;
            this._uow = _uow;
            this._mapper = _mapper;
            this._hubContext = hubContext;
            _UsersConnection = connectionMappingRepository;
            this._userInfo = _userInfo;

        }

        public async Task<ServiceResponse<List<WorkflowStepDto>>> Handle(UpdateWorkflowStepCommand request, CancellationToken cancellationToken)
        {
            // The workflow id again comes from the first request step; an empty request or a
            // workflow with no stored steps ends in 404.
            var workflowId = request.WorkflowSteps.Select(c => c.WorkflowId).FirstOrDefault();
            var workflowSteps = await _workflowStepRepository.All.Where(c => c.WorkflowId == workflowId).ToListAsync();
            if (workflowSteps.Count() == 0)
            {
                return ServiceResponse<List<WorkflowStepDto>>.Return404();
            }

            // Each stored step is matched to a request step by Id. A stored step missing from the
            // request, or a request step with a null StepName, keeps its old name, while request
            // steps with unknown ids are ignored. Every stored step gets a new UpdatedAt either
            // way.
            workflowSteps.ForEach(e =>
            {
                e.StepName = request.WorkflowSteps.Find(c => c.Id == e.Id)?.StepName ?? e.StepName;
                e.UpdatedAt = DateTime.UtcNow;
            });

            _workflowStepRepository.UpdateRange(workflowSteps);

            int result = await _uow.SaveAsync();
            if (result <= 0)
            {
                return ServiceResponse<List<WorkflowStepDto>>.Return500();
            }

            try
            {

                var senderUserInfo = _UsersConnection.GetUserInfoById(_userInfo.Id);
                if (senderUserInfo != null)
                {
                    await _hubContext.Clients.AllExcept(new[] { senderUserInfo.ConnectionId }).RefreshWorkflowSettings();

                }

            }
            catch (Exception)
            {

            }


            // The response lists all stored steps of the workflow, not just those named in the
            // request, sorted by their original CreatedAt.
            var steps = _mapper.Map<List<WorkflowStepDto>>(workflowSteps);
            steps = steps.OrderBy(c => c.CreatedAt).ToList();
            return ServiceResponse<List<WorkflowStepDto>>.ReturnResultWith201(steps);
        }
    }
}
