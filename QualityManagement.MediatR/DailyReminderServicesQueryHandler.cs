/*
 * Picks out the repeating reminders that are due on the server's local date and passes them to the
 * scheduler repository in one call. Handle first narrows the rows in the database query to
 * repeating reminders whose date window covers today. IsDue then applies each frequency rule in
 * memory to the loaded entities. The child collections must be included in that query because
 * IsDue reads them after the query has run.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Fires the repeated reminders that fall due today, each by its frequency; the reminders that do
    /// not repeat are fired by CustomDateReminderServicesQuery.
    /// </summary>
    public class DailyReminderServicesQueryHandler : IRequestHandler<DailyReminderServicesQuery, bool>
    {
        private readonly IReminderRepository _reminderRepository;
        private readonly IReminderSchedulerRepository _reminderSchedulerRepository;

        public DailyReminderServicesQueryHandler(IReminderRepository _reminderRepository, IReminderSchedulerRepository _reminderSchedulerRepository)
        {
            this._reminderRepository = _reminderRepository;
            this._reminderSchedulerRepository = _reminderSchedulerRepository;
        }

        public async Task<bool> Handle(DailyReminderServicesQuery request, CancellationToken cancellationToken)
        {
            var today = DateTime.Now.Date;
            // StartDate earlier than tomorrow admits a start at any time today, and an EndDate
            // equal to today's midnight still counts; a null EndDate means no end.
            var reminders = await _reminderRepository.All.Include(c => c.ReminderUsers).Include(c => c.DailyReminders)
                .Include(c => c.QuarterlyReminders).Include(c => c.HalfYearlyReminders)
                .Where(c => c.IsRepeated && c.StartDate < today.AddDays(1) && (!c.EndDate.HasValue || c.EndDate >= today))
                .ToListAsync();
            var dueReminders = reminders.Where(c => IsDue(c, today)).ToList();
            // With nothing due, the scheduler is not called and the run still counts as a success.
            if (dueReminders.Count > 0)
            {
                return await _reminderSchedulerRepository.AddMultiReminder(dueReminders);
            }
            return true;
        }

        private static bool IsDue(Reminder reminder, DateTime day)
        {
            // A day past the end of a shorter month falls on its last day.
            var lastDay = DateTime.DaysInMonth(day.Year, day.Month);
            // Worked case: a monthly reminder started on the 31st is checked on 30 April, so
            // lastDay is 30 and Math.Min(31, 30) is 30, and it fires; on 30 March Math.Min gives
            // 31, so it does not.
            bool IsOnDay(int month, int dayOfMonth) => month == day.Month && Math.Min(dayOfMonth, lastDay) == day.Day;
            // For Monthly the current month is passed in, so only the day of the month decides; a
            // frequency outside this switch is never due.
            return reminder.Frequency switch
            {
                Frequency.Daily => reminder.DailyReminders.Any(c => c.DayOfWeek == day.DayOfWeek),
                Frequency.Weekly => reminder.DayOfWeek == day.DayOfWeek,
                Frequency.Monthly => IsOnDay(day.Month, reminder.StartDate.Day),
                Frequency.Quarterly => reminder.QuarterlyReminders.Any(c => IsOnDay(c.Month, c.Day)),
                Frequency.HalfYearly => reminder.HalfYearlyReminders.Any(c => IsOnDay(c.Month, c.Day)),
                Frequency.Yearly => IsOnDay(reminder.StartDate.Month, reminder.StartDate.Day),
                _ => false
            };
        }
    }
}
