/*
 * Holds one page of ReminderDto rows with the paging figures of the whole query. Create splits its
 * work between GetCount, which counts the whole source, and GetDtos, which reads one Skip/Take
 * slice projected to ten reminder columns. Both are public and can be called on their own. A
 * failure while reading the slice is rethrown as a DataException wrapping the original exception.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using System.Data;

namespace QualityManagement.Repository
{
    public class ReminderList : List<ReminderDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }
        public ReminderList()
        { }

        public ReminderList(List<ReminderDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            // Ceiling rounds up, so 25 reminders at a page size of 10 give 3 pages.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);

            this.AddRange(items);
        }

        public async Task<ReminderList> Create(IQueryable<Reminder> source, int skip, int pageSize)
        {
            // The count ignores skip and pageSize, so TotalCount covers every matching reminder,
            // not just the current page.
            var count = await GetCount(source);
            var items = await GetDtos(source, skip, pageSize);
            return new ReminderList(items, count, skip, pageSize);
        }
        public async Task<int> GetCount(IQueryable<Reminder> source)
        {
            var count = await source.AsNoTracking().CountAsync();
            return count;
        }
        public async Task<List<ReminderDto>> GetDtos(IQueryable<Reminder> source, int skip, int pageSize)
        {
            try
            {
                // Skip and Take run in the database before the projection, so only the page's rows
                // are read.
                var items = await source.Skip(skip).Take(pageSize).AsNoTracking().Select(c => new ReminderDto()
                {
                    Id = c.Id,
                    Subject = c.Subject,
                    Message = c.Message,
                    DocumentId = c.DocumentId,
                    Frequency = c.Frequency,
                    StartDate = c.StartDate,
                    EndDate = c.EndDate,
                    DayOfWeek = c.DayOfWeek,
                    IsRepeated = c.IsRepeated,
                    IsEmailNotification = c.IsEmailNotification
                }).ToListAsync();
                return items;
            }
            catch (Exception ex)
            {
                // Only GetDtos wraps errors this way; a failure in GetCount propagates unchanged.
                throw new DataException("Error while getting Reminder", ex);
            }
        }
    }
}
