/*
 * Changes the status of an existing workflow instance. The handler checks in turn that the
 * instance, the referenced workflow and the referenced document exist, and answers 404 at the
 * first missing one. It then stamps the new status and a UTC update time, saves through the unit
 * of work and returns the mapped instance.
 */
using AutoMapper;
using MediatR;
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
    public class UpdateWorkflowInstanceCommandHandler : IRequestHandler<UpdateWorkflowInstanceCommand, ServiceResponse<WorkflowInstanceDto>>
    {
        private IWorkflowRepository _workflowRepository;
        private IDocumentRepository _documentRepository;
        private IWorkflowInstanceRepository _workflowInstanceRepository;
        private IUnitOfWork<QMSDbContext> _uow;
        private IMapper _mapper;
        public UpdateWorkflowInstanceCommandHandler(IWorkflowRepository _workflowRepository, IDocumentRepository _documentRepository, IWorkflowInstanceRepository _workflowInstanceRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper)
        {
            this._workflowRepository = _workflowRepository;
            this._documentRepository = _documentRepository;
            this._workflowInstanceRepository = _workflowInstanceRepository;
            this._uow = _uow;
            this._mapper = _mapper;
        }

        public async Task<ServiceResponse<WorkflowInstanceDto>> Handle(UpdateWorkflowInstanceCommand request, CancellationToken cancellationToken)
        {
            // The three lookups run one after another, and a request naming an unknown id in any
            // of them stops before anything on the entity is changed.
            var entityExist = await _workflowInstanceRepository.FindBy(c => c.Id == request.Id).FirstOrDefaultAsync();
            if (entityExist == null)
            {
                return ServiceResponse<WorkflowInstanceDto>.Return404();
            }

            var isWorkflowExist = await _workflowRepository.FindBy(c => c.Id == request.WorkflowId).FirstOrDefaultAsync();
            if (isWorkflowExist == null)
            {
                return ServiceResponse<WorkflowInstanceDto>.Return404();
            }

            //Check if document exists
            var isDocumentValid = await _documentRepository.FindBy(d => d.Id == request.DocumentId).FirstOrDefaultAsync();
            if (isDocumentValid == null)
            {
                return ServiceResponse<WorkflowInstanceDto>.Return404();
            }

            // Just Status and UpdatedAt are written; the request's WorkflowId and DocumentId are
            // checked for existence but not copied onto the entity.
            entityExist.Status = request.Status;
            entityExist.UpdatedAt = DateTime.UtcNow;

            _workflowInstanceRepository.Update(entityExist);

            // The int from SaveAsync is treated as a count of saved changes; zero or below gives
            // 500 instead of returning the unsaved entity.
            int result = await _uow.SaveAsync();
            if (result <= 0)
            {
                return ServiceResponse<WorkflowInstanceDto>.Return500();
            }

            // The DTO is mapped from the same entity after saving, so it carries the new status
            // and timestamp.
            return ServiceResponse<WorkflowInstanceDto>.ReturnResultWith200(_mapper.Map<WorkflowInstanceDto>(entityExist));
        }
    }
}
