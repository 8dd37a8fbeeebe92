/*
 * Returns the ReminderList that GetRemindersForLoginUser on the reminder repository builds for the
 * query's ReminderResource. The handler adds no checks, no mapping and no ServiceResponse wrapper.
 */
using MediatR;
using QualityManagement.Repository;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Helper;
using System;


namespace QualityManagement.MediatR
{
    public class GetReminderForLoginUserCommand : IRequest<ReminderList>
    {
        public ReminderResource ReminderResource { get; set; }
    }
    public class GetReminderForLoginUserCommandHandler : IRequestHandler<GetReminderForLoginUserCommand, ReminderList>
    {
        private IReminderRepository _reminderRepository;

        public GetReminderForLoginUserCommandHandler(
            IReminderRepository _reminderRepository)
        {
            this._reminderRepository = _reminderRepository;
        }
        public async Task<ReminderList> Handle(GetReminderForLoginUserCommand request, CancellationToken cancellationToken)
        {
            // Although the request is named a command, it only reads data; no unit of work is
            // involved and nothing is saved.
            var list = await _reminderRepository.GetRemindersForLoginUser(request.ReminderResource);

            return list;
        }
    }
}
