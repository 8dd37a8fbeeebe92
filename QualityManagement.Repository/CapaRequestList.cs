/*
 * Paged result containers for CAPA requests and their log rows. CapaRequestList also runs the
 * query: Create counts the source, takes one slice, projects it to CapaRequestDto and returns a
 * new list holding the items and counts. CapaRequestLogList only copies a PagedList page that was
 * built elsewhere.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;

namespace QualityManagement.Repository
{
    public class CapaRequestList : List<CapaRequestDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }
        /// <summary>
        /// The empty instance exists so the instance method Create can be called. Create does not
        /// fill it; it returns a new list.
        /// </summary>
        public CapaRequestList()
        { }

        public CapaRequestList(List<CapaRequestDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            // Pages round up: 25 rows at 10 per page give 3.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);
            AddRange(items);
        }

        public async Task<CapaRequestList> Create(IQueryable<CapaRequest> source, int skip, int pageSize)
        {
            // The count covers every row of the source, whatever skip and pageSize are.
            var count = await source.AsNoTracking().CountAsync();
            // The page keeps whatever order the source already has, since no ordering is added
            // here. The names and titles come from the RaisedBY, NonConformance and Audit
            // navigations in the same query.
            var items = await source.Skip(skip).Take(pageSize).AsNoTracking().Select(c => new CapaRequestDto
            {
                Id = c.Id,
                ReferenceNo = c.ReferenceNo,
                Title = c.Title,
                Description = c.Description,
                RaisedById = c.RaisedById,
                RaisedByName = c.RaisedBY.FirstName + " " + c.RaisedBY.LastName,
                NonConformanceId = c.NonConformanceId,
                NonConformanceTitle = c.NonConformance.Title,
                AuditId = c.AuditId,
                AuditTitle = c.Audit.Title,
                AuditResponseId = c.AuditResponseId,
                CapaRequestStatus = c.CapaRequestStatus,
                Priority = c.Priority,
                DueDate = c.DueDate,
                CreatedDate = c.CreatedDate
            }).ToListAsync();
            return new CapaRequestList(items, count, skip, pageSize);
        }
    }

    public class CapaRequestLogList : List<CapaRequestLogDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }
        public CapaRequestLogList()
        { }

        /// <summary>
        /// The counts are copied from the page unchanged, then its items are added.
        /// </summary>
        public CapaRequestLogList(PagedList<CapaRequestLogDto> page)
        {
            TotalCount = page.TotalCount;
            PageSize = page.PageSize;
            Skip = page.Skip;
            TotalPages = page.TotalPages;
            AddRange(page);
        }
    }
}
