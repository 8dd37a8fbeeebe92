/*
 * Builds one page of risk log rows as RiskLogDto, with the paging figures of the whole query.
 * Create counts the source, then reads one Skip/Take slice without tracking and projects each row.
 * The category name and the assigned and creating users' names are resolved within the same
 * database query.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Data.Entities;

namespace QualityManagement.Repository.RiskManagment
{
    /// <summary>One page of risk log rows, with the figures of the whole.</summary>
    public class RiskLogList : List<RiskLogDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }

        public RiskLogList()
        { }

        public RiskLogList(List<RiskLogDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            // Ceiling rounds the last partial page up, so 41 rows at 20 a page give 3 pages, and 0
            // rows give 0 pages.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);
            AddRange(items);
        }

        public async Task<RiskLogList> Create(IQueryable<RiskLog> source, int skip, int pageSize)
        {
            // The count covers the whole source, ignoring skip and pageSize.
            var count = await source.AsNoTracking().CountAsync();
            // Skip and Take come before the projection, so only the page's rows are read, and the
            // source must be ordered for pages to stay stable. A missing category, assignee or
            // creator yields an empty string instead of a name.
            var items = await source.Skip(skip).Take(pageSize).AsNoTracking()
                .Select(c => new RiskLogDto
                {
                    Id = c.Id,
                    RiskId = c.RiskId,
                    LogStatus = c.LogStatus,
                    Title = c.Title,
                    Description = c.Description,
                    Status = c.Status,
                    Severity = c.Severity,
                    Likelihood = c.Likelihood,
                    RiskCategoryId = c.RiskCategoryId,
                    RiskScore = c.RiskScore,
                    RiskLevel = c.RiskLevel,
                    AssignedToId = c.AssignedToId,
                    CreatedBy = c.CreatedBy,
                    CreatedDate = c.CreatedDate,
                    RiskCategoryName = c.RiskCategory != null ? c.RiskCategory.Name : "",
                    AssignedToName = c.AssignedTo != null ? c.AssignedTo.FirstName + " " + c.AssignedTo.LastName : "",
                    CreatedByName = c.CreatedByUser != null ? c.CreatedByUser.FirstName + " " + c.CreatedByUser.LastName : "",
                }).ToListAsync();
            return new RiskLogList(items, count, skip, pageSize);
        }
    }
}
