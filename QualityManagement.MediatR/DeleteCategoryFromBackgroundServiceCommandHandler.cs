/*
 * Soft-deletes a category folder and its descendants. Each one is flagged IsDeleted and stamped
 * with the current user and a UTC time rather than removed. One DeleteFolder audit entry is
 * written for the root only. Descendant ids come from the raw SQL lookup and are loaded one by
 * one, and everything is committed with a single SaveAsync. The handler returns false when the
 * category is missing or the save result is -1 or lower, and true otherwise. Unlike archiving, it
 * cancels no workflows and sends no notifications.
 */
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Repository;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class DeleteCategoryFromBackgroundServiceCommandHandler : IRequestHandler<DeleteCategoryFromBackgroundServiceCommand, bool>
    {
        #region Initializer 

        private readonly ICategoryRepository _categoryRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        /// <summary>
        /// Supplies the Id written to DeletedBy on every deleted category and CreatedBy on the
        /// audit entry.
        /// </summary>
        UserInfoToken _userInfoToken;
        private readonly IDocumentAuditTrailRepository documentAuditTrailRepository;

        public DeleteCategoryFromBackgroundServiceCommandHandler(ICategoryRepository _categoryRepository, IUnitOfWork<QMSDbContext> _uow, UserInfoToken _userInfoToken, IDocumentAuditTrailRepository documentAuditTrailRepository)
        {
            this._categoryRepository = _categoryRepository;
            this._uow = _uow;
            this._userInfoToken = _userInfoToken;
            this.documentAuditTrailRepository = documentAuditTrailRepository;
        }
        #endregion


        public async Task<bool> Handle(DeleteCategoryFromBackgroundServiceCommand request, CancellationToken cancellationToken)
        {
            Category entityExist = await _categoryRepository.FindAsync(request.CategoryId);

            if (entityExist is null)
            {
                // Missing category yields false with nothing changed or saved.
                return false;
            }

            List<Guid> categories = new List<Guid>();

            //Assign folder to delete
            entityExist.IsDeleted = true;
            entityExist.DeletedBy = _userInfoToken.Id;
            // DateTime.UtcNow is read again for each descendant, so their DeletedDate values can
            // differ slightly from the root's.
            entityExist.DeletedDate = DateTime.UtcNow;
            _categoryRepository.Update(entityExist);

            DocumentAuditTrail documentAuditTrail = new DocumentAuditTrail
            {
                CategoryId = entityExist.Id,
                CreatedBy = _userInfoToken.Id,
                CreatedDate = DateTime.UtcNow,
                OperationName = DocumentOperation.DeleteFolder
            };
            documentAuditTrailRepository.Add(documentAuditTrail);

            //Subfolder
            List<Guid> lstCategoryIds = _categoryRepository.GetAllChildCategoryIdsUsingRawSql(request.CategoryId);
            // Delete all sub folder
            if (lstCategoryIds.Count > 0)
            {
                List<Category> lstChildCategory = new List<Category>();
                foreach (Guid categoryId in lstCategoryIds)
                {
                    // Ids that no longer resolve are skipped without failing the command.
                    var entity = await _categoryRepository.FindAsync(categoryId);
                    if (entity != null)
                    {
                        //Assign sub folder to delete
                        entity.IsDeleted = true;
                        entity.DeletedBy = _userInfoToken.Id;
                        entity.DeletedDate = DateTime.UtcNow;
                        lstChildCategory.Add(entity);
                        categories.Add(entity.Id);
                    }
                }
                // Changes are only tracked until SaveAsync below commits root, audit entry and
                // descendants together.
                _categoryRepository.UpdateRange(lstChildCategory);
            }

            // A save result of -1 or lower maps to false; any other count, including zero, maps to
            // true.
            if (await _uow.SaveAsync() <= -1)
            {
                return false;
            }
            return true;
        }
    }
}
