/*
 * Provides a page container that any entity or DTO query can use. Create counts the whole source,
 * reads one Skip/Take slice without tracking, and stores the figures alongside the rows.
 */
using Microsoft.EntityFrameworkCore;

namespace QualityManagement.Repository
{
    /// <summary>One page of a query's rows, with the figures of the whole.</summary>
    public class PagedList<T> : List<T> where T : class
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }

        public PagedList(List<T> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            // Ceiling rounds up: 45 rows at 20 a page give 3 pages, and 0 rows give 0 pages.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);
            AddRange(items);
        }

        public static async Task<PagedList<T>> Create(IQueryable<T> source, int skip, int pageSize)
        {
            var count = await source.AsNoTracking().CountAsync();
            // Rows come back untracked, so changing them and then saving the context does not
            // write them to the database. An unordered source gives no stable page order.
            var items = await source.Skip(skip).Take(pageSize).AsNoTracking().ToListAsync();
            return new PagedList<T>(items, count, skip, pageSize);
        }
    }
}
