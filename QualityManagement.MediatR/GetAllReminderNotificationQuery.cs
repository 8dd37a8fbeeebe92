/*
 * Returns a paged list of scheduled reminder notifications. The query carries a ReminderResource,
 * which the handler passes unchanged to GetReminders on the reminder scheduler repository. The
 * handler returns that PagedList of ReminderScheduler entities directly, with no mapping and no
 * ServiceResponse wrapper.
 */
using MediatR;
using QualityManagement.Repository;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Helper;
using System;


namespace QualityManagement.MediatR
{
    public class GetAllReminderNotificationQuery : IRequest<PagedList<ReminderScheduler>>
    {
        public ReminderResource ReminderResource { get; set; }
    }
    public class GetAllReminderNotificationQueryHandler : IRequestHandler<GetAllReminderNotificationQuery, PagedList<ReminderScheduler>>
    {
        private IReminderSchedulerRepository _reminderSchedulerRepository;

        public GetAllReminderNotificationQueryHandler(
            IReminderSchedulerRepository _reminderSchedulerRepository)
        {
            this._reminderSchedulerRepository = _reminderSchedulerRepository;
        }
        public async Task<PagedList<ReminderScheduler>> Handle(GetAllReminderNotificationQuery request, CancellationToken cancellationToken)
        {
            // The repository's PagedList is returned as is, so any paging data comes entirely from
            // GetReminders.
            return await _reminderSchedulerRepository.GetReminders(request.ReminderResource);
        }
    }
}
