/*
 * Schedules today's one-off custom-date reminders. The handler finds non-repeated reminders with
 * the CustomDate frequency whose start falls within the current local day, loads their
 * ReminderUsers, and hands them together to the scheduler repository.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;
using QualityManagement.Repository;
using System.Linq.Expressions;

namespace QualityManagement.MediatR
{
    public class CustomDateReminderServicesQuery : IRequest<bool>
    {       
        public CustomDateReminderServicesQuery()
        {
          
        }
    }

    public class CustomDateReminderServicesQueryHandler : IRequestHandler<CustomDateReminderServicesQuery, bool>
    {
        private IReminderRepository _reminderRepository;
        private IReminderSchedulerRepository _reminderSchedulerRepository;

        public CustomDateReminderServicesQueryHandler(IReminderRepository _reminderRepository, IReminderSchedulerRepository _reminderSchedulerRepository)
        {
            this._reminderRepository = _reminderRepository;
            this._reminderSchedulerRepository= _reminderSchedulerRepository;
        }

        public async Task<bool> Handle(CustomDateReminderServicesQuery request, CancellationToken cancellationToken)
        {
            // Local midnight and 23:59:59 are converted to UTC to bound the day. With a local
            // offset of +02:00, 00:00 local becomes 22:00 UTC of the previous day.
            var fromDate = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day, 0, 0,0).ToUniversalTime();
            var toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59).ToUniversalTime();
         
            var customDateReminders = await _reminderRepository.All.Include(c => c.ReminderUsers)
                .Where(c=> c.Frequency == Frequency.CustomDate && c.IsRepeated == false 
               && c.StartDate >= fromDate && c.StartDate <= toDate).ToListAsync();
            // The scheduler's result is returned as is. When no reminder matches, nothing is
            // scheduled and true is returned.
            if(customDateReminders.Count() > 0)
            {
                return await _reminderSchedulerRepository.AddMultiReminder(customDateReminders);
            }
            return true;
        }
    }


}
