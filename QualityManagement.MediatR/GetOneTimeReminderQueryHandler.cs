/*
 * Lists, as calendar entries, the non-repeating reminders that start in one calendar month and
 * that the current user created or is listed on. The month is the half-open range from its first
 * midnight up to, but not including, the next month's first midnight. The filter and the
 * projection both run in the database.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>The caller's reminders that do not repeat and start in the month.</summary>
    public class GetOneTimeReminderQueryHandler : IRequestHandler<GetOneTimeReminderQuery, List<CalenderReminderDto>>
    {
        private readonly IReminderRepository _reminderRepository;
        private readonly UserInfoToken _userInfo;

        public GetOneTimeReminderQueryHandler(IReminderRepository _reminderRepository, UserInfoToken _userInfo)
        {
            this._reminderRepository = _reminderRepository;
            this._userInfo = _userInfo;
        }

        public async Task<List<CalenderReminderDto>> Handle(GetOneTimeReminderQuery request, CancellationToken cancellationToken)
        {
            // Year and Month must form a valid date; a month of 13 makes the DateTime constructor
            // throw ArgumentOutOfRangeException.
            var startDate = new DateTime(request.Year, request.Month, 1);
            var endDate = startDate.AddMonths(1);
            // Start and End are both the reminder's StartDate, so each entry is a single point on
            // the calendar.
            return await _reminderRepository.All
                .Where(c => !c.IsRepeated && c.StartDate >= startDate && c.StartDate < endDate
                    && (c.CreatedBy == _userInfo.Id || c.ReminderUsers.Any(u => u.UserId == _userInfo.Id)))
                .Select(c => new CalenderReminderDto() { RemiderId = c.Id, Title = c.Subject, Start = c.StartDate, End = c.StartDate })
                .ToListAsync();
        }
    }
}
