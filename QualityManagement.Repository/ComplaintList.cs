/*
 * Turns a queryable of complaints into one page of ComplaintDto rows plus paging totals. Create
 * runs two queries against the same source: GetCount counts every matching row, then GetDtos
 * skips, takes one page and projects each entity to a DTO. The constructor then works out the
 * totals and copies the page into the list. The caller sets any ordering and filtering on the
 * source beforehand.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using System.Data;

namespace QualityManagement.Repository
{
    public class ComplaintList : List<ComplaintDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }
        public ComplaintList()
        { }

        /// <summary>
        /// TotalPages rounds up, so 23 rows with a page size of 10 give 2.3, which becomes 3 pages.
        /// </summary>
        public ComplaintList(List<ComplaintDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);

            this.AddRange(items);
        }

        /// <summary>
        /// This instance method returns a new ComplaintList and leaves the list it is called on
        /// unchanged. The count covers the whole unpaged source, not just the page.
        /// </summary>
        public async Task<ComplaintList> Create(IQueryable<Complaint> source, int skip, int pageSize)
        {
            var count = await GetCount(source);
            var items = await GetDtos(source, skip, pageSize);
            return new ComplaintList(items, count, skip, pageSize);
        }
        public async Task<int> GetCount(IQueryable<Complaint> source)
        {
            var count = await source.AsNoTracking().CountAsync();
            return count;
        }
        public async Task<List<ComplaintDto>> GetDtos(IQueryable<Complaint> source, int skip, int pageSize)
        {
            try
            {
                // Skip and Take run before the projection, so paging happens in the query itself.
                // AsNoTracking stops the context from tracking the results. AsignToName joins
                // first and last name with a space, or is empty when there is no assignee.
                // ComplaintTypeName is the type name followed by a space, or a single space.
                var items = await source.Skip(skip).Take(pageSize).AsNoTracking().Select(c => new ComplaintDto()
                {
                    Id = c.Id,
                    Title = c.Title,
                    Description = c.Description,                 
                    Status=c.Status,
                    Priority=c.Priority,
                    ComplaintNo=c.ComplaintNo,
                    ReportedBy=c.ReportedBy,
                    ResolutionSummary=c.ResolutionSummary,
                    ComplaintDate = c.ComplaintDate,
                    AssignedToId = c.AssignedToId,
                    AsignToName = c.AssignedTo !=null ? string.Format("{0} {1}", c.AssignedTo.FirstName, c.AssignedTo.LastName) : "",
                    ComplaintTypeId=c.ComplaintTypeId,
                    ComplaintTypeName = c.ComplaintType !=null ? string.Format("{0} ", c.ComplaintType.Name) : " ",



                }).ToListAsync();
                return items;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a DataException, with the original kept as the inner
                // exception.
                throw new DataException("Error while getting Complaint", ex);
            }
        }


    }
}
