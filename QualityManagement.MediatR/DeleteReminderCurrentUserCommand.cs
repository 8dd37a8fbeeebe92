/*
 * Removes the current user from a reminder without changing the reminder itself. The handler
 * confirms the reminder exists, then finds the ReminderUser row linking that reminder to the user
 * id in the injected token. It removes that row and commits through the unit of work. A failure of
 * either lookup gives 404, and a save reporting no affected rows gives 500.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Repository;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QualityManagement.MediatR
{
    public class DeleteReminderCurrentUserCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }
    public class DeleteReminderCurrentUserCommandHandler : IRequestHandler<DeleteReminderCurrentUserCommand, ServiceResponse<bool>>
    {
        private IReminderRepository _reminderRepository;
        private IReminderUserRepository _reminderUserRepository;
        private IUnitOfWork<QMSDbContext> _uow;
        private UserInfoToken _userInfoToken;
        public DeleteReminderCurrentUserCommandHandler(IReminderRepository _reminderRepository, IReminderUserRepository _reminderUserRepository, IUnitOfWork<QMSDbContext> _uow, UserInfoToken _userInfoToken)
        {
            this._reminderRepository = _reminderRepository;
            this._reminderUserRepository = _reminderUserRepository;
            this._uow = _uow;
            this._userInfoToken = _userInfoToken;
        }

        public async Task<ServiceResponse<bool>> Handle(DeleteReminderCurrentUserCommand request, CancellationToken cancellationToken)
        {
            // The reminder is loaded only to check that it exists. An unknown reminder and a
            // reminder the user is not on both end in 404.
            var getReminder = await this._reminderRepository.FindAsync(request.Id);
            if (getReminder == null)
            {
                return ServiceResponse<bool>.Return404();
            }

            // FirstOrDefaultAsync takes a single link row, so if several rows match the same
            // reminder and user, only one of them is removed.
            var getReminderUser = await _reminderUserRepository.FindBy(c => c.ReminderId == request.Id && c.UserId == _userInfoToken.Id).FirstOrDefaultAsync();
            if(getReminderUser != null)
            {
                // Removal is only staged here. Nothing reaches the database until SaveAsync runs
                // below.
                this._reminderUserRepository.Remove(getReminderUser);
            }
            else
            {
                return ServiceResponse<bool>.Return404();
            } 

            var resultSet = await this._uow.SaveAsync();
            // A result of 0 or less means the removal did not persist, so it is reported as 500
            // rather than success.
            if (resultSet <= 0)
            {
                return ServiceResponse<bool>.Return500();
            }
            return ServiceResponse<bool>.ReturnSuccess();
        }
    }
}
