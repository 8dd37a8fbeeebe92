/*
 * Soft-deletes a reminder by id. The handler looks the reminder up and returns 404 when it is
 * absent. Otherwise it sets IsDeleted, marks the entity updated and commits through the unit of
 * work, mapping a negative save result to 500.
 */
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Repository;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using System;

namespace QualityManagement.MediatR
{
    public class DeleteReminderCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }
    public class DeleteReminderCommandHandler : IRequestHandler<DeleteReminderCommand, ServiceResponse<bool>>
    {
        private IReminderRepository _reminderRepository;
        private IUnitOfWork<QMSDbContext> _uow;
        public DeleteReminderCommandHandler(IReminderRepository _reminderRepository, IUnitOfWork<QMSDbContext> _uow)
        {
            this._reminderRepository = _reminderRepository;
            this._uow = _uow;
        }

        public async Task<ServiceResponse<bool>> Handle(DeleteReminderCommand request, CancellationToken cancellationToken)
        {
            var getreminder = await this._reminderRepository.FindAsync(request.Id);
            if (getreminder == null)
            {
                return ServiceResponse<bool>.Return404();
            }
            // The reminder is flagged rather than removed through the repository, so its row and
            // related records stay in place.
            getreminder.IsDeleted = true;
            this._reminderRepository.Update(getreminder);

            var resultSet = await this._uow.SaveAsync();
            // Only a save result of -1 or below counts as failure; a result of 0 still returns
            // success.
            if (resultSet <= -1)
            {
                return ServiceResponse<bool>.Return500();
            }
            return ServiceResponse<bool>.ReturnSuccess();
        }
    }
}
