/*
 * Reads the folder tree stored as Category rows linked by ParentId. Descendants are found in
 * memory. GetAllChildCategoryIdsUsingRawSql loads every parent link and walks down level by level.
 * GetAllDescendantsUsingCTEByParentId then loads those categories and returns DTOs in the walk's
 * order.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class CategoryRepository : GenericRepository<Category, QMSDbContext>, ICategoryRepository
    {
        public CategoryRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        /// <summary>Every folder that is not deleted, the whole tree.</summary>
        public IQueryable<Category> GetAllDescendantsUsingCTE()
        {
            // Returns an unexecuted query sorted by Name, so the caller decides when it runs.
            return All.Where(c => !c.IsDeleted).OrderBy(c => c.Name);
        }

        /// <summary>The folders below parentId at any depth, not deleted, the nearest first.</summary>
        public List<CategoryDto> GetAllDescendantsUsingCTEByParentId(Guid parentId)
        {
            var ids = GetAllChildCategoryIdsUsingRawSql(parentId);
            // IsDeleted is checked only here, not during the walk. A folder that is not deleted
            // but sits under a deleted one is still returned.
            var categories = All.Where(c => ids.Contains(c.Id) && !c.IsDeleted).ToList();
            // The fetched rows are put back into the walk's id order. Ids with no matching
            // non-deleted row are skipped.
            return ids.Select(id => categories.FirstOrDefault(c => c.Id == id)).Where(c => c != null)
                .Select(c => new CategoryDto { Id = c.Id, Name = c.Name, Description = c.Description, ParentId = c.ParentId, IsArchive = c.IsArchive, CreatedDate = c.CreatedDate })
                .ToList();
        }

        /// <summary>The ids of the folders below categoryId at any depth, level by level.</summary>
        public List<Guid> GetAllChildCategoryIdsUsingRawSql(Guid categoryId)
        {
            // Every child-to-parent link is loaded once. Rows without a parent cannot be anyone's
            // child and are left out.
            var links = All.Where(c => c.ParentId != null).Select(c => new { c.Id, ParentId = c.ParentId.Value }).ToList();
            var result = new List<Guid>();
            var level = new List<Guid> { categoryId };
            while (level.Count > 0)
            {
                // Each pass collects the children of the previous level. Ids already collected and
                // the start id are excluded, so a cycle ends the loop. Example: with B under the
                // start folder A and C under B, the passes give [B], then [C], then an empty
                // level, and the result is [B, C].
                level = links.Where(c => level.Contains(c.ParentId) && !result.Contains(c.Id) && c.Id != categoryId).Select(c => c.Id).ToList();
                result.AddRange(level);
            }
            return result;
        }
    }
}
