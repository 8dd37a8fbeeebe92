/*
 * Reports whether the current user is attached to any reminder on a given document. The handler
 * asks the reminder repository for a reminder whose DocumentId matches the request and whose
 * ReminderUsers include the id from the injected user token. It wraps the boolean in a 200
 * response.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Repository;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System;
using System.Linq;


namespace QualityManagement.MediatR
{
    public class CheckReminderByDocumentCommandHandler : IRequestHandler<CheckReminderByDocumentCommand, ServiceResponse<bool>>
    {
        private IReminderRepository _reminderRepository;
        private UserInfoToken _userInfo;
        public CheckReminderByDocumentCommandHandler(IReminderRepository _reminderRepository, UserInfoToken _userInfo)
        {
            this._reminderRepository = _reminderRepository;
            this._userInfo = _userInfo;
        }

        public async Task<ServiceResponse<bool>> Handle(CheckReminderByDocumentCommand request, CancellationToken cancellationToken)
        {
            // AnyAsync runs as an existence check, so no reminder rows are loaded. A reminder on
            // the document that lacks the current user in ReminderUsers still yields false.
            var result = await this._reminderRepository.All.AnyAsync(c => c.DocumentId == request.DocumentId && c.ReminderUsers.Any(ru => ru.UserId == _userInfo.Id));
            return ServiceResponse<bool>.ReturnResultWith200(result);
        }
    }
}
