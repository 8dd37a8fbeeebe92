/*
 * Carries no data; its handler answers with a bool result.
 */
using MediatR;

namespace QualityManagement.MediatR
{
    public class DailyReminderServicesQuery : IRequest<bool>
    {       
        public DailyReminderServicesQuery()
        {
          
        }
    }

}
