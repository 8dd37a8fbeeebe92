/*
 * Archives a category folder and its descendants. It looks up the category by id, marks it
 * archived for the current user and writes an ArchieveFolder audit entry. It then marks each
 * descendant found by the raw SQL lookup as archived under that root and cancels workflow
 * instances for the collected ids. All of this is committed with one SaveAsync before SignalR
 * clients are told. It returns 404 when the category is missing and 500 when saving fails;
 * otherwise it returns success even if notification throws.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class ArchiveCategoryCommandHandler : IRequestHandler<ArchiveCategoryCommand, ServiceResponse<CategoryDto>>
    {
        #region Initializer 

        private readonly ICategoryRepository _categoryRepository;
        private readonly IWorkflowInstanceRepository _workflowInstanceRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IHubContext<UserHub, IHubClient> hubContext;
        private readonly IConnectionMappingRepository connectionMappingRepository;
        private readonly ILogger<DeleteDocumentCommandHandler> _logger;
        /// <summary>
        /// The Id from this token is recorded as ArchiveById on the root and as CreatedBy on the
        /// audit entry.
        /// </summary>
        UserInfoToken _userInfoToken;
        private readonly IDocumentAuditTrailRepository documentAuditTrailRepository;
        public ArchiveCategoryCommandHandler(ICategoryRepository _categoryRepository, IWorkflowInstanceRepository _workflowInstanceRepository, IUnitOfWork<QMSDbContext> _uow,
            IHubContext<UserHub, IHubClient> hubContext, IConnectionMappingRepository connectionMappingRepository, UserInfoToken _userInfoToken, IDocumentAuditTrailRepository documentAuditTrailRepository, ILogger<DeleteDocumentCommandHandler> _logger)
        {
            this._categoryRepository = _categoryRepository;
            this._workflowInstanceRepository = _workflowInstanceRepository;
            this._uow = _uow;
            this.hubContext = hubContext;
            this.connectionMappingRepository = connectionMappingRepository;
            this._userInfoToken = _userInfoToken;
            this.documentAuditTrailRepository = documentAuditTrailRepository;
            this._logger = _logger;
        }
        #endregion

        public async Task<ServiceResponse<CategoryDto>> Handle(ArchiveCategoryCommand request, CancellationToken cancellationToken)
        {
            // Lookup is by primary key; a null result ends the request before anything is changed.
            Category entityExist = await _categoryRepository.FindAsync(request.CategoryId);

            if (entityExist is null)
            {
                return ServiceResponse<CategoryDto>.ReturnFailed(404, "Not Found");
            }

            // Collects the root id plus every descendant actually found, so workflow cancellation
            // covers the same set that gets archived.
            List<Guid> categories = new List<Guid>();

            categories.Add(entityExist.Id);

            //Assign folder to archived
            entityExist.IsArchive = true;
            entityExist.ArchiveById = _userInfoToken.Id;
            // The root's ArchiveParentId is cleared, while each descendant's is set to the root
            // id. That lets the archived group be identified by the root.
            entityExist.ArchiveParentId = null;
            _categoryRepository.Update(entityExist);

            DocumentAuditTrail documentAuditTrail = new DocumentAuditTrail
            {
                CategoryId = entityExist.Id,
                CreatedBy = _userInfoToken.Id,
                CreatedDate = DateTime.UtcNow,
                OperationName = DocumentOperation.ArchieveFolder
            };
            documentAuditTrailRepository.Add(documentAuditTrail);

            //Subfolder
            List<Guid> lstCategoryIds = _categoryRepository.GetAllChildCategoryIdsUsingRawSql(request.CategoryId);
            // Archive all sub folder
            if (lstCategoryIds.Count > 0)
            {
                List<Category> lstChildCategory = new List<Category>();
                foreach (Guid categoryId in lstCategoryIds)
                {
                    // Ids that no longer resolve to a category are skipped and are also left out
                    // of the workflow cancellation list.
                    var entity = await _categoryRepository.FindAsync(categoryId);
                    if (entity != null)
                    {
                        //Assign sub folder to archived
                        entity.IsArchive = true;
                        entity.ArchiveParentId = entityExist.Id;
                        lstChildCategory.Add(entity);
                        categories.Add(entity.Id);
                    }
                }
                _categoryRepository.UpdateRange(lstChildCategory);
            }

            // CancelWorkflowInstancesByCategoryAsync
            await _workflowInstanceRepository.CancelWorkflowInstancesByCategoryAsync(categories);

            // A result of -1 or lower is treated as a failed save; the method then returns 500 and
            // sends no notifications.
            if (await _uow.SaveAsync() <= -1)
            {
                return ServiceResponse<CategoryDto>.Return500();
            }

            // Notification runs only after the data is saved. Errors are logged and swallowed, so
            // a SignalR failure still yields a success response.
            try
            {
                // If other users are connected, clients get the parent-folder refresh events as
                // well as the delete. Otherwise only DeleteFolder is sent; both branches broadcast
                // to all clients.
                if (connectionMappingRepository.GetAllUsersExceptThis(new SignlarUser { Id = _userInfoToken.Id.ToString() }).Count() > 0)
                {

                    await hubContext.Clients.All.ArchieveRestoreFolder(entityExist.ParentId);
                    await hubContext.Clients.All.AddEditFolder(entityExist.ParentId);
                    await hubContext.Clients.All.DeleteFolder(entityExist.Id);
                }
                else
                {
                    await hubContext.Clients.All.DeleteFolder(entityExist.Id);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "SignalR Error");

            }
            // Success carries no CategoryDto data.
            return ServiceResponse<CategoryDto>.ReturnSuccess();
        }
    }
}
