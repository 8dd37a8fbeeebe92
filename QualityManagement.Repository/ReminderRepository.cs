/*
 * Implements the reminder repository's two paged queries on top of one private helper.
 * GetReminders starts from every reminder, while GetRemindersForLoginUser first narrows to the
 * signed-in user's reminders using the id in UserInfoToken. GetList then applies the optional
 * subject and frequency filters, orders by StartDate newest first, and pages the result through
 * ReminderList.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Helper;

namespace QualityManagement.Repository
{
    public class ReminderRepository : GenericRepository<Reminder, QMSDbContext>, IReminderRepository
    {
        /// <summary>
        /// Holds the identity of the current caller; only its Id is read here.
        /// </summary>
        private readonly UserInfoToken _userInfoToken;

        public ReminderRepository(IUnitOfWork<QMSDbContext> uow, UserInfoToken _userInfoToken) : base(uow)
        {
            this._userInfoToken = _userInfoToken;
        }

        public async Task<ReminderList> GetReminders(ReminderResource reminderResource)
        {
            return await GetList(All, reminderResource);
        }

        /// <summary>The reminders that the caller made or is notified by.</summary>
        public async Task<ReminderList> GetRemindersForLoginUser(ReminderResource reminderResource)
        {
            // A reminder matches if the user created it or appears among its ReminderUsers. A
            // reminder that matches both conditions still appears only once.
            var collection = All.Where(c => c.CreatedBy == _userInfoToken.Id || c.ReminderUsers.Any(u => u.UserId == _userInfoToken.Id));
            return await GetList(collection, reminderResource);
        }

        private static async Task<ReminderList> GetList(IQueryable<Reminder> collection, ReminderResource reminderResource)
        {
            if (!string.IsNullOrWhiteSpace(reminderResource.Subject))
            {
                collection = collection.Where(c => c.Subject.Contains(reminderResource.Subject));
            }
            if (reminderResource.Frequency.HasValue)
            {
                collection = collection.Where(c => c.Frequency == reminderResource.Frequency);
            }
            // Ordering is applied after the filters and before ReminderList applies Skip and Take,
            // so each page holds the next run of start dates.
            collection = collection.OrderByDescending(c => c.StartDate);
            return await new ReminderList().Create(collection, reminderResource.Skip, reminderResource.PageSize);
        }
    }
}
