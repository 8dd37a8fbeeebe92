/*
 * Defines two page containers for non-conformance data. NonConformanceList is a list of
 * NonConformanceDto that also carries Skip, PageSize, TotalCount and TotalPages, and its Create
 * method fills one page from a NonConformance query: first a count, then a projected Skip/Take
 * read. NonConformanceLogList carries the same figures but takes them ready-made from a PagedList
 * page, so it has no query code of its own.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;

namespace QualityManagement.Repository
{
    public class NonConformanceList : List<NonConformanceDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }
        public NonConformanceList()
        { }

        public NonConformanceList(List<NonConformanceDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            // Ceiling rounds a partial last page up: 21 rows at a size of 10 give 3 pages, and 0
            // rows give 0 pages.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);
            AddRange(items);
        }

        public async Task<NonConformanceList> Create(IQueryable<NonConformance> source, int skip, int pageSize)
        {
            var count = await source.AsNoTracking().CountAsync();
            // The reporter name, department name and audit title come from navigation properties
            // inside the projection, so they are read in the same database query. The reporter
            // name joins the first and last names with one space.
            var items = await source.Skip(skip).Take(pageSize).AsNoTracking().Select(c => new NonConformanceDto
            {
                Id = c.Id,
                NCNumber = c.NCNumber,
                Title = c.Title,
                Description = c.Description,
                ReportedById = c.ReportedById,
                ReportedByName = c.ReportedBy.FirstName + " " + c.ReportedBy.LastName,
                DepartmentId = c.DepartmentId,
                DepartmentName = c.Department.Name,
                Severity = c.Severity,
                Status = c.Status,
                ClosedDate = c.ClosedDate,
                AuditId = c.AuditId,
                AuditTitle = c.Audit.Title,
                AuditResponseId = c.AuditResponseId,
                CreatedDate = c.CreatedDate
            }).ToListAsync();
            return new NonConformanceList(items, count, skip, pageSize);
        }
    }

    public class NonConformanceLogList : List<NonConformanceLogDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }
        public NonConformanceLogList()
        { }

        /// <summary>
        /// Copies the page's figures as they are, rather than recomputing TotalPages from the
        /// count.
        /// </summary>
        public NonConformanceLogList(PagedList<NonConformanceLogDto> page)
        {
            TotalCount = page.TotalCount;
            PageSize = page.PageSize;
            Skip = page.Skip;
            TotalPages = page.TotalPages;
            AddRange(page);
        }
    }
}
