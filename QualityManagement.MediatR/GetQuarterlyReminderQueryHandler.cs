/*
 * Builds calendar entries for the current user's quarterly reminders in one month. The database
 * returns reminders that overlap the month and have a quarterly row for that month. Each matching
 * quarterly row then becomes one entry in memory, placed on its day.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>The caller's quarterly reminders that have a day in the month.</summary>
    public class GetQuarterlyReminderQueryHandler : IRequestHandler<GetQuarterlyReminderQuery, List<CalenderReminderDto>>
    {
        private readonly IReminderRepository _reminderRepository;
        private readonly UserInfoToken _userInfo;

        public GetQuarterlyReminderQueryHandler(IReminderRepository _reminderRepository, UserInfoToken _userInfo)
        {
            this._reminderRepository = _reminderRepository;
            this._userInfo = _userInfo;
        }

        public async Task<List<CalenderReminderDto>> Handle(GetQuarterlyReminderQuery request, CancellationToken cancellationToken)
        {
            var startDate = new DateTime(request.Year, request.Month, 1);
            // endDate is the month's last second; for February 2024 it is 2024-02-29 23:59:59. Its
            // Day is therefore the month's length, which the clamping below relies on.
            var endDate = startDate.AddMonths(1).AddSeconds(-1);
            // The Include loads the quarterly rows that the in-memory step below reads. The user
            // and month checks still run in SQL.
            var reminders = await _reminderRepository.All.Include(c => c.QuarterlyReminders)
                .Where(c => c.Frequency == Frequency.Quarterly && c.StartDate <= endDate && (!c.EndDate.HasValue || c.EndDate >= startDate)
                    && c.QuarterlyReminders.Any(q => q.Month == request.Month)
                    && (c.CreatedBy == _userInfo.Id || c.ReminderUsers.Any(u => u.UserId == _userInfo.Id))).ToListAsync();
            // Days past the month's end are clamped, so a stored Day of 31 in April becomes April
            // 30. A reminder with two quarterly rows for the month gives two entries.
            return reminders.SelectMany(c => c.QuarterlyReminders.Where(q => q.Month == request.Month)
                    .Select(q => new DateTime(request.Year, request.Month, Math.Min(q.Day, endDate.Day)))
                    .Select(day => new CalenderReminderDto() { RemiderId = c.Id, Title = c.Subject, Start = day, End = day }))
                .ToList();
        }
    }
}
