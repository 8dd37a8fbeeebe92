/*
 * Declares the contract for ReminderScheduler rows, the per-user notifications. One method turns
 * reminders into saved notifications, and the other pages the caller's own notifications.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;
using QualityManagement.Data.Resources;

namespace QualityManagement.Repository
{
    public interface IReminderSchedulerRepository : IGenericRepository<ReminderScheduler>
    {
        Task<bool> AddMultiReminder(List<Reminder> reminders);
        Task<PagedList<ReminderScheduler>> GetReminders(ReminderResource reminderResource);
    }
}
