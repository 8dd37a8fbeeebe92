/*
 * Returns up to ten unread reminder notifications for the current user, oldest first. The user id
 * comes from the injected UserInfoToken, and the entities are mapped to DTOs.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetTop10ReminderNotificationQueryHandler : IRequestHandler<GetTop10ReminderNotificationQuery, List<ReminderSchedulerDto>>
    {
        private readonly IReminderSchedulerRepository _reminderSchedulerRepository;
        private readonly UserInfoToken _userInfoToken;
        private readonly IMapper _mapper;

        public GetTop10ReminderNotificationQueryHandler(
            IReminderSchedulerRepository _reminderSchedulerRepository,
            UserInfoToken _userInfoToken,
            IMapper _mapper)
        {
            this._reminderSchedulerRepository = _reminderSchedulerRepository;
            this._userInfoToken = _userInfoToken;
            this._mapper = _mapper;
        }

        public async Task<List<ReminderSchedulerDto>> Handle(GetTop10ReminderNotificationQuery request, CancellationToken cancellationToken)
        {
            // Filtering happens before ordering and Take. If the user has 15 unread reminders, the
            // 10 with the earliest CreatedDate come back. With none, the result is an empty list.
            var entity = await _reminderSchedulerRepository.All.Where(c => !c.IsRead && c.UserId == _userInfoToken.Id).OrderBy(c => c.CreatedDate).Take(10).ToListAsync();
            return _mapper.Map<List<ReminderSchedulerDto>>(entity);
        }
    }
}
