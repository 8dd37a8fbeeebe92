/*
 * Lists the current user's yearly reminders as calendar entries for one month. A reminder
 * qualifies when its start month equals the requested month, it started by the month's end, and it
 * has no end or ends on or after the month's start. Each entry keeps the reminder's start day,
 * clamped to the month's length.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QualityManagement.Common;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data.Dto;
using QualityManagement.Repository;
using QualityManagement.Helper
;
using Microsoft.Extensions.Configuration;
using QualityManagement.Data; 

namespace QualityManagement.MediatR
{

    public class GetYearlyReminderQueryHandler : IRequestHandler<GetYearlyReminderQuery, List<CalenderReminderDto>>
    {
        private readonly IReminderRepository _reminderRepository;
        private readonly UserInfoToken _userInfo;
        public GetYearlyReminderQueryHandler(IReminderRepository _reminderRepository, UserInfoToken _userInfo)
        {
            this._reminderRepository = _reminderRepository;
            this._userInfo = _userInfo;
        }
        public async Task<List<CalenderReminderDto>> Handle(GetYearlyReminderQuery request, CancellationToken cancellationToken)
        {
            // startDate is one second past midnight on the first of the month; an invalid Year or
            // Month makes the constructor throw.
            var startDate = new DateTime(request.Year,request.Month, 1, 0, 0, 1);
            // endDate is the month's last day at 23:59:59; February 2023 gives 2023-02-28
            // 23:59:59, so daysInMonth is 28.
            var endDate = new DateTime(startDate.AddMonths(1).AddDays(-1).Year, startDate.AddMonths(1).AddDays(-1).Month, startDate.AddMonths(1).AddDays(-1).Day, 23, 59, 59);
            int daysInMonth = endDate.Day;
            var reminder = await _reminderRepository.All.Include(c => c.ReminderUsers).Where(c => ((c.Frequency == Frequency.Yearly) && (c.StartDate.Month == request.Month) && (c.StartDate <= endDate) &&
                        (!c.EndDate.HasValue || c.EndDate >= startDate)) && (c.CreatedBy == _userInfo.Id || c.ReminderUsers.Any(c=> c.UserId == _userInfo.Id))).ToListAsync();
            // A reminder that started on 29 February shows on the 28th in a non-leap year because
            // of Math.Min. Start and End are the same date at midnight.
            var reminderDto = reminder.Select(c => new CalenderReminderDto() { RemiderId = c.Id, Title = c.Subject, Start = new DateTime(startDate.Year, startDate.Month, Math.Min(c.StartDate.Day, daysInMonth)), End = new DateTime(startDate.Year, startDate.Month, Math.Min(c.StartDate.Day, daysInMonth)) }).ToList();
            return reminderDto;
        }
    }
}
