/*
 * Holds one page of complaint log rows as DTOs, together with paging totals. Create first counts
 * every row of the given query and then fetches the requested window, projected to
 * ComplaintLogDto. It builds a new list from both, so TotalCount reflects the whole filtered
 * source and not just the page.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using System.Data;

namespace QualityManagement.Repository
{
    public class ComplaintLogList : List<ComplaintLogDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }

        /// <summary>
        /// Leaves every total at zero; Create is an instance method that returns a separate, filled
        /// list.
        /// </summary>
        public ComplaintLogList()
        {

        }

        public ComplaintLogList(List<ComplaintLogDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            // Rounds up, so 45 rows at a page size of 10 give 4.5, or 5 pages.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);

            this.AddRange(items);
        }

        public async Task<ComplaintLogList> Create(IQueryable<ComplaintLog> source, int skip, int pageSize)
        {
            int count = await GetCount(source);

            var item = await GetDtos(source, skip, pageSize);

            return new ComplaintLogList(item, count, skip, pageSize);
        }

        public async Task<int> GetCount(IQueryable<ComplaintLog> source)
        {
            var count = await source
                .AsNoTracking()
                .CountAsync();
            return count;
        }

        public async Task<List<ComplaintLogDto>> GetDtos(IQueryable<ComplaintLog> source, int skip, int pageSize)
        {
            try
            {
                // Skip is a row offset, not a page number. The projection runs inside the
                // untracked database query. A missing assignee gives an empty name and a missing
                // type a single space, while a present type name keeps a trailing space.
                var item = await source.Skip(skip).Take(pageSize)
                    .AsNoTracking()
                    .Select(c => new ComplaintLogDto
                    {
                        Id = c.Id,
                        ComplaintId = c.ComplaintId,
                        Title = c.Title,
                        Description = c.Description,
                        LogStatus = c.LogStatus,
                        Status = c.Status,
                        Priority = c.Priority,
                        ComplaintNo = c.ComplaintNo,
                        ReportedBy = c.ReportedBy,
                        ResolutionSummary = c.ResolutionSummary,
                        ComplaintDate = c.ComplaintDate,
                        AssignedToId = c.AssignedToId,
                        AsignToName = c.AssignedTo != null ? string.Format("{0} {1}", c.AssignedTo.FirstName, c.AssignedTo.LastName) : "",
                        ComplaintTypeId = c.ComplaintTypeId,
                        ComplaintTypeName = c.ComplaintType != null ? string.Format("{0} ", c.ComplaintType.Name) : " ",
                    })
                    .ToListAsync();
                return item;
            }
            catch (Exception ex)
            {
                // Wraps read failures in DataException and keeps the original as the inner
                // exception; errors from GetCount are not wrapped.
                throw new DataException("Error while getting Complaint", ex);
            }
        }

    }
}
