/*
 * Holds one page of NLogDto rows together with the paging figures of the whole query. Create
 * builds that page from an NLog query in two database round trips: a count, then a skipped, taken
 * and projected read.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;

namespace QualityManagement.Repository
{
    public class NLogList : List<NLogDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }
        public NLogList()
        { }

        public NLogList(List<NLogDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            // TotalPages rounds up, so 45 rows at a page size of 20 give ceiling(2.25) = 3 pages,
            // and 0 rows give 0 pages.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);

            this.AddRange(items);
        }

        public async Task<NLogList> Create(IQueryable<NLog> source, int skip, int pageSize)
        {
            var count = await source.AsNoTracking().CountAsync();
            // The projection runs inside the query, so only the six listed columns are read. Skip
            // and Take need an ordered source for the pages to stay stable.
            var items = await source.Skip(skip).Take(pageSize).AsNoTracking().Select(c => new NLogDto
            {
                Id = c.Id,
                Logged = c.Logged,
                Level = c.Level,
                Message = c.Message,
                Source = c.Source,
                Exception = c.Exception
            }).ToListAsync();
            return new NLogList(items, count, skip, pageSize);
        }
    }
}
