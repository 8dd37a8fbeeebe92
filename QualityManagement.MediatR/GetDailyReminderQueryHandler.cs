/*
 * Expands the caller's daily reminders into calendar entries for one month. A reminder counts if
 * the caller created it or is one of its users. Its date range must overlap the month, and it gets
 * one entry for each day of the month that falls within its range and on one of its configured
 * weekdays.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>The caller's daily reminders: one calendar entry for each day of the month on one of their weekdays.</summary>
    public class GetDailyReminderQueryHandler : IRequestHandler<GetDailyReminderQuery, List<CalenderReminderDto>>
    {
        private readonly IReminderRepository _reminderRepository;
        private readonly UserInfoToken _userInfo;

        public GetDailyReminderQueryHandler(IReminderRepository _reminderRepository, UserInfoToken _userInfo)
        {
            this._reminderRepository = _reminderRepository;
            this._userInfo = _userInfo;
        }

        public async Task<List<CalenderReminderDto>> Handle(GetDailyReminderQuery request, CancellationToken cancellationToken)
        {
            // The month runs from midnight on the 1st to one second before the next month starts.
            // For example, February 2024 gives Feb 1 00:00:00 to Feb 29 23:59:59. A month or year
            // out of range makes the DateTime constructor throw.
            var startDate = new DateTime(request.Year, request.Month, 1);
            var endDate = startDate.AddMonths(1).AddSeconds(-1);
            // The reminder must overlap the month: it starts no later than the month's end and has
            // no end date or ends no earlier than the month's start.
            var reminders = await _reminderRepository.All.Include(c => c.DailyReminders)
                .Where(c => c.Frequency == Frequency.Daily && c.StartDate <= endDate && (!c.EndDate.HasValue || c.EndDate >= startDate)
                    && (c.CreatedBy == _userInfo.Id || c.ReminderUsers.Any(u => u.UserId == _userInfo.Id))).ToListAsync();
            // endDate.Day is the number of days in the month, so Range yields each day at
            // midnight. For example, a reminder set for Mondays only, active all month in a month
            // with four Mondays, gives four entries.
            return reminders.SelectMany(c => Enumerable.Range(0, endDate.Day).Select(d => startDate.AddDays(d))
                    .Where(day => day >= c.StartDate.Date && (!c.EndDate.HasValue || day <= c.EndDate) && c.DailyReminders.Any(r => r.DayOfWeek == day.DayOfWeek))
                    .Select(day => new CalenderReminderDto() { RemiderId = c.Id, Title = c.Subject, Start = day, End = day }))
                .ToList();
        }
    }
}
