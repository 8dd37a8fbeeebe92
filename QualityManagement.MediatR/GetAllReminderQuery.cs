/*
 * Lists reminders by forwarding the query's ReminderResource to GetReminders on the reminder
 * repository. The handler returns the resulting ReminderList unchanged, with no ServiceResponse
 * wrapper and no use of the current user's token.
 */
using MediatR;
using QualityManagement.Repository;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Helper;
using System;


namespace QualityManagement.MediatR
{
    public class GetAllReminderQuery : IRequest<ReminderList>
    {
        public ReminderResource ReminderResource { get; set; }
    }
    public class GetAllReminderQueryHandler : IRequestHandler<GetAllReminderQuery, ReminderList>
    {
        private IReminderRepository _reminderRepository;

        public GetAllReminderQueryHandler(
            IReminderRepository _reminderRepository)
        {
            this._reminderRepository = _reminderRepository;
        }
        public async Task<ReminderList> Handle(GetAllReminderQuery request, CancellationToken cancellationToken)
        {
            // This calls GetReminders, not GetRemindersForLoginUser, so no per-user method is
            // involved.
            return await _reminderRepository.GetReminders(request.ReminderResource);
        }
    }
}
