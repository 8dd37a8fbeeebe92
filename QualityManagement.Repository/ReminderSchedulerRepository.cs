/*
 * Implements the repository for ReminderScheduler rows, the per-user notifications.
 * AddMultiReminder builds notifications from a batch of reminders, checks them against those
 * already sent today, stages matching e-mails through the send-email repository, and ends with one
 * SaveChangesAsync. GetReminders pages the signed-in user's notifications.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Helper;

namespace QualityManagement.Repository
{
    public class ReminderSchedulerRepository : GenericRepository<ReminderScheduler, QMSDbContext>, IReminderSchedulerRepository
    {
        private readonly UserInfoToken _userInfoToken;
        private readonly ISendEmailRepository _sendEmailRepository;

        public ReminderSchedulerRepository(IUnitOfWork<QMSDbContext> uow, UserInfoToken _userInfoToken, ISendEmailRepository _sendEmailRepository) : base(uow)
        {
            this._userInfoToken = _userInfoToken;
            this._sendEmailRepository = _sendEmailRepository;
        }

        /// <summary>
        /// Fires the reminders: one notification for each of their users, and saves them. A user who
        /// got the reminder today already gets no second one, so the runs may repeat within a day. A
        /// reminder with IsEmailNotification also queues an e-mail to each user it notifies.
        /// </summary>
        public async Task<bool> AddMultiReminder(List<Reminder> reminders)
        {
            var reminderIds = reminders.Select(c => c.Id).ToList();
            // Midnight UTC marks the start of "today", so the once-a-day rule follows UTC days
            // rather than local ones.
            var today = DateTime.UtcNow.Date;
            // Loads the reminder and user pairs already notified today in one query, so the
            // duplicate check below runs in memory.
            var sentToday = await All.Where(c => reminderIds.Contains(c.ReminderId) && c.CreatedDate >= today)
                .Select(c => new { c.ReminderId, c.UserId }).ToListAsync();
            // Reads ReminderUsers from the passed reminders, so the caller must supply them
            // loaded; an empty collection yields no notification. For example, reminder A with
            // users 1 and 2, where user 1 was notified at 08:00 UTC today, produces one
            // notification, for user 2 only.
            var notifications = reminders
                .SelectMany(r => r.ReminderUsers.Select(u => new ReminderScheduler
                {
                    ReminderId = r.Id,
                    UserId = u.UserId,
                    Subject = r.Subject,
                    Message = r.Message,
                    CreatedDate = DateTime.UtcNow
                }))
                .Where(n => !sentToday.Any(s => s.ReminderId == n.ReminderId && s.UserId == n.UserId))
                .ToList();
            AddRange(notifications);
            // ToDictionary throws if the batch holds the same reminder id twice.
            var emailReminders = reminders.Where(r => r.IsEmailNotification).ToDictionary(r => r.Id);
            // Only notifications that passed the today check lead to e-mails, so a user skipped
            // above gets neither a notification nor an e-mail.
            var emailed = notifications.Where(n => emailReminders.ContainsKey(n.ReminderId)).ToList();
            var userIds = emailed.Select(n => n.UserId).ToList();
            // Users with no e-mail address drop out here and receive only the notification.
            var users = await Context.Users.Where(u => userIds.Contains(u.Id) && u.Email != null).ToDictionaryAsync(u => u.Id);
            // Each e-mail goes to one notified user, with the first and last names joined as
            // ToName, and it is credited to the reminder's creator.
            _sendEmailRepository.AddRange(emailed.Where(n => users.ContainsKey(n.UserId)).Select(n => new SendEmail
            {
                Email = users[n.UserId].Email,
                ToName = users[n.UserId].FirstName + " " + users[n.UserId].LastName,
                Subject = n.Subject,
                Message = n.Message,
                CreatedBy = emailReminders[n.ReminderId].CreatedBy,
                CreatedDate = DateTime.UtcNow
            }).ToList());
            // SaveChangesAsync returns the number of rows written, which is never negative, so
            // this returns true whenever the save completes, even when nothing was added. A failed
            // save throws instead of returning false.
            return await Context.SaveChangesAsync() >= 0;
        }

        /// <summary>The caller's notifications, newest first.</summary>
        public async Task<PagedList<ReminderScheduler>> GetReminders(ReminderResource reminderResource)
        {
            // Only notifications addressed to the signed-in user are listed, optionally narrowed
            // by a subject substring, newest first.
            var collection = All.Where(c => c.UserId == _userInfoToken.Id);
            if (!string.IsNullOrWhiteSpace(reminderResource.Subject))
            {
                collection = collection.Where(c => c.Subject.Contains(reminderResource.Subject));
            }
            return await PagedList<ReminderScheduler>.Create(collection.OrderByDescending(c => c.CreatedDate), reminderResource.Skip, reminderResource.PageSize);
        }
    }
}
