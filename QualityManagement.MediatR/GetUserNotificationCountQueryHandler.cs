/*
 * Counts the current user's unread reminder notifications. It uses the same unread-and-user filter
 * as the top-ten query, so the badge count and the list agree.
 */
using MediatR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System.Linq;
using System.Threading.Tasks;
namespace QualityManagement.MediatR
{
    public class GetUserNotificationCountQueryHandler : IRequestHandler<GetUserNotificationCountQuery, int>
    {
        private readonly IReminderSchedulerRepository _reminderSchedulerRepository;
        private readonly UserInfoToken _userInfoToken;
        public GetUserNotificationCountQueryHandler(IReminderSchedulerRepository _reminderSchedulerRepository, UserInfoToken _userInfoToken)
        {
            this._reminderSchedulerRepository = _reminderSchedulerRepository;
            this._userInfoToken = _userInfoToken;
        }

        public async Task<int> Handle(GetUserNotificationCountQuery request, System.Threading.CancellationToken cancellationToken)
        {
            // The count runs in the database. If a user has 3 unread and 5 read reminders, the
            // result is 3. A user with none gets 0.
            var count = await _reminderSchedulerRepository.All.Where(c => c.UserId == _userInfoToken.Id && !c.IsRead).CountAsync();
            return count;
        }
    }
}
