/*
 * Fetches one reminder by id with its ReminderUsers, DailyReminders, QuarterlyReminders and
 * HalfYearlyReminders loaded. The handler maps the reminder to ReminderDto with AutoMapper and
 * wraps it in a 200 response. When no reminder has that id, it returns 404.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Repository;
using QualityManagement.Data.Dto;
using System;
using System.Linq;
using QualityManagement.Helper;
using Microsoft.EntityFrameworkCore;


namespace QualityManagement.MediatR
{
    public class GetReminderByIdQuery : IRequest<ServiceResponse<ReminderDto>>
    {
        public System.Guid Id { get; set; }
    }
    public class GetReminderByIdQueryHandler : IRequestHandler<GetReminderByIdQuery, ServiceResponse<ReminderDto>>
    {
        private readonly IReminderRepository _reminderRepository;
        private readonly IMapper _mapper;

        public GetReminderByIdQueryHandler(
            IReminderRepository _reminderRepository,
            IMapper _mapper)
        {
            this._reminderRepository = _reminderRepository;
            this._mapper = _mapper;
        }

        public async Task<ServiceResponse<ReminderDto>> Handle(GetReminderByIdQuery request, CancellationToken cancellationToken)
        {
            // AllIncluding loads the four related collections with the reminder, so the mapper
            // sees them populated. Dropping one would leave that collection unloaded when it is
            // mapped.
            var getReminder = await _reminderRepository.AllIncluding(cs => cs.ReminderUsers, c => c.DailyReminders, c => c.QuarterlyReminders, c => c.HalfYearlyReminders).FirstOrDefaultAsync(c => c.Id == request.Id);
            if (getReminder == null)
            {
                return ServiceResponse<ReminderDto>.Return404();
            }

            return ServiceResponse<ReminderDto>.ReturnResultWith200(_mapper.Map<ReminderDto>(getReminder));
        }
    }
}
