/*
 * Updates an existing reminder and replaces all of its child collections: users, daily, quarterly
 * and half-yearly schedules. The handler loads the reminder with every child collection included.
 * It marks the old children for removal, normalises the frequency, then maps the command onto the
 * tracked entity and saves once through the unit of work. It returns 404 when the id is unknown,
 * 500 on a negative save result, and 201 with the mapped reminder otherwise.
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
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class UpdateReminderCommand : IRequest<ServiceResponse<ReminderDto>>
    {
        public Guid Id { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public Guid? DocumentId { get; set; }
        public Frequency? Frequency { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DayOfWeek? DayOfWeek { get; set; }
        public bool IsRepeated { get; set; }
        public bool IsEmailNotification { get; set; }
        /// <summary>
        /// The child lists start empty, so a request that omits them clears every existing child
        /// once the old ones are removed.
        /// </summary>
        public List<ReminderUserDto> ReminderUsers { get; set; } = new List<ReminderUserDto>();
        public List<DailyReminderDto> DailyReminders { get; set; } = new List<DailyReminderDto>();
        public List<QuarterlyReminderDto> QuarterlyReminders { get; set; } = new List<QuarterlyReminderDto>();
        public List<HalfYearlyReminderDto> HalfYearlyReminders { get; set; } = new List<HalfYearlyReminderDto>();
    }


    public class UpdateReminderCommandHandler : IRequestHandler<UpdateReminderCommand, ServiceResponse<ReminderDto>>
    {
        private readonly IReminderRepository _reminderRepository;
        private readonly IReminderUserRepository _reminderUserRepository;
        private readonly IDailyReminderRepository _dailyReminderRepository;
        private readonly IQuarterlyReminderRepository _quarterlyReminderRepository;
        private readonly IHalfYearlyReminderRepository _halfYearlyReminderRepository;
        private readonly AutoMapper.IMapper _mapper;
        private readonly Common.UnitOfWork.IUnitOfWork<Domain.QMSDbContext> _uow;

        public UpdateReminderCommandHandler(
            IReminderRepository _reminderRepository,
            IReminderUserRepository _reminderUserRepository,
            IDailyReminderRepository _dailyReminderRepository,
            IQuarterlyReminderRepository _quarterlyReminderRepository,
            IHalfYearlyReminderRepository _halfYearlyReminderRepository,
            IMapper _mapper,
            Common.UnitOfWork.IUnitOfWork<Domain.QMSDbContext> _uow)
        {
            this._reminderRepository = _reminderRepository;
            this._reminderUserRepository = _reminderUserRepository;
            this._dailyReminderRepository = _dailyReminderRepository;
            this._quarterlyReminderRepository = _quarterlyReminderRepository;
            this._halfYearlyReminderRepository = _halfYearlyReminderRepository;
            this._mapper = _mapper;
            this._uow = _uow;
        }
        public async Task<ServiceResponse<ReminderDto>> Handle(UpdateReminderCommand request, CancellationToken cancellationToken)
        {
            // All four collections must be included here. RemoveRange can only delete children
            // that are actually loaded.
            var entity = await _reminderRepository.AllIncluding(c => c.DailyReminders, cs => cs.QuarterlyReminders, h => h.HalfYearlyReminders, u => u.ReminderUsers)
                .FirstOrDefaultAsync(c => c.Id == request.Id);

            if (entity == null)
            {
                return ServiceResponse<ReminderDto>.Return404();
            }

            // A non-repeating reminder always fires once, whatever frequency the caller sent.
            if (!request.IsRepeated)
            {
                request.Frequency = Data.Frequency.Once;
            }

            // The old children are removed before mapping so the request's lists replace them
            // rather than merge with them. Removal and insertion are committed together by the
            // single SaveAsync.
            _reminderUserRepository.RemoveRange(entity.ReminderUsers);
            _dailyReminderRepository.RemoveRange(entity.DailyReminders);
            _quarterlyReminderRepository.RemoveRange(entity.QuarterlyReminders);
            _halfYearlyReminderRepository.RemoveRange(entity.HalfYearlyReminders);

            // This covers a repeating reminder sent with no frequency. Like a non-repeating one,
            // it defaults to Once.
            if (request.Frequency == null)
            {
                request.Frequency = Data.Frequency.Once;
            }

            // Mapping into the existing entity keeps it tracked, and Map returns that same
            // instance.
            var reminder = _mapper.Map(request, entity);

            // This must run after Map, because the mapping would otherwise copy the request's
            // DayOfWeek back onto a non-repeating reminder.
            if (!request.IsRepeated)
            {
                reminder.DayOfWeek = null;
            }

            _reminderRepository.Update(reminder);

            var result = await _uow.SaveAsync();
            // Only a negative save result counts as failure. Zero or more counts as success.
            if (result <= -1)
            {
                return ServiceResponse<ReminderDto>.Return500();
            }

            // An update also reports 201, with the reminder mapped after saving.
            return ServiceResponse<ReminderDto>.ReturnResultWith201(_mapper.Map<ReminderDto>(reminder));
        }

    }
}
