/*
 * Declares the Reminder repository contract with two paged queries: one over every reminder, and
 * one limited to those the signed-in user made or is notified by.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;
using QualityManagement.Data.Resources;

namespace QualityManagement.Repository
{
    public interface IReminderRepository : IGenericRepository<Reminder>
    {
        Task<ReminderList> GetReminders(ReminderResource reminderResource);
        Task<ReminderList> GetRemindersForLoginUser(ReminderResource reminderResource);
    }
}
