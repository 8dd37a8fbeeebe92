/*
 * Creates a risk control from an AddRiskControlCommand. When the command's status is Closed or
 * Accepted, the parent risk may also move to that status, but only if no existing control of that
 * risk is Open, In progress or Under review. After the control is added, an assignment email and
 * an in-app notification are prepared for the responsible user, and one SaveAsync on the unit of
 * work then commits the changes. Exceptions from the email and notification step are logged and do
 * not stop the save; any other exception returns a logged 500 response. The saved control comes
 * back as a DTO with its responsible user attached.
 */
using AutoMapper;
using FluentValidation;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Entities.RiskManagment;
using QualityManagement.Helper;
using QualityManagement.Repository;
using QualityManagement.Repository.RiskManagment;
using System;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR.RiskManagement
{
    public class AddRiskControlCommandHandler : IRequestHandler<AddRiskControlCommand, ServiceResponse<RiskControlDto>>
    {
        private readonly IRiskControlRepository _riskControlRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<Domain.QMSDbContext> _uow;
        private readonly IUserRepository _userRepository;
        private readonly IRiskRepository _riskRepository;
        private readonly ILogger<AddRiskControlCommandHandler> _logger;
        private readonly ISendEmailRepository _sendEmailRepository;
        /// <summary>
        /// Identifies the caller; its Id selects the sender of the assignment email and is stored
        /// as that email's creator.
        /// </summary>
        private readonly UserInfoToken _userInfoToken;

        private readonly IUserNotificationRepository _userNotificationRepository;
        public AddRiskControlCommandHandler(IRiskControlRepository _riskControlRepository
            , IMapper _mapper
            , IUnitOfWork<Domain.QMSDbContext> _uow
            , IUserRepository _userRepository
            , IRiskRepository _riskRepository
            , ILogger<AddRiskControlCommandHandler> _logger
               , ISendEmailRepository _sendEmailRepository
            , UserInfoToken _userInfoToken
            , IUserNotificationRepository _userNotificationRepository

            ) =>
     (this._riskControlRepository, this._mapper, this._uow, this._userRepository, this._riskRepository, this._logger, this._sendEmailRepository, this._userInfoToken, this._userNotificationRepository) =
            (_riskControlRepository, _mapper, _uow, _userRepository, _riskRepository, _logger, _sendEmailRepository, _userInfoToken, _userNotificationRepository);

        public async Task<ServiceResponse<RiskControlDto>> Handle(AddRiskControlCommand request, CancellationToken cancellationToken)
        {
            try
            {
             

                var entity = _mapper.Map<RiskControl>(request);
                // A missing review date falls back to the current UTC time, so the new control
                // always gets a review date.
                entity.ReviewDate = request.ReviewDate == null? DateTime.UtcNow : request.ReviewDate;

                // Only a Closed or Accepted control can carry its status up to the parent risk;
                // any other status leaves the risk unchanged.
                if (request.Status == RiskStatusEnum.Closed || request.Status == RiskStatusEnum.Accepted)
                {
                    var risk = await _riskRepository.All
                        .Where(c => c.Id == entity.RiskId)
                        .FirstOrDefaultAsync();


                    // The new control is not saved yet, so this query sees only the risk's
                    // existing controls. Example: with existing controls Closed and Open, adding a
                    // Closed one gives true and the risk keeps its status; if both existing
                    // controls were Closed, the risk becomes Closed.
                    var hasOpenControls = await _riskControlRepository.All
                   .Where(c => c.RiskId == entity.RiskId)
                   .AnyAsync(c => c.Status == RiskStatusEnum.Inprogress || c.Status == RiskStatusEnum.Open || c.Status == RiskStatusEnum.UnderReiview)
                 ;
                    // If the risk id matches no risk, nothing happens to a risk and the control is
                    // still added.
                    if (risk is not null && !hasOpenControls)
                    {
                        risk.Status = request.Status;
                        _riskRepository.Update(risk);
                    }

                }

                _riskControlRepository.Add(entity);

                


                // This step has its own try, so any exception from the user lookup, email or
                // notification is only logged and the control is still saved.
                try
                {
                    // One query fetches both users; if the caller is also the responsible person,
                    // the list holds a single user who fills both roles.
                    var userIds = new[] { _userInfoToken.Id, entity.ResponsibleId };
                    var usersList = await _userRepository.All
                        .Where(u => userIds.Contains(u.Id))
                        .ToListAsync();

                    var currentUser = usersList.FirstOrDefault(u => u.Id == _userInfoToken.Id);
                    var responsibleUser = usersList.FirstOrDefault(u => u.Id == entity.ResponsibleId);

                    // If the responsible id matches no user, no email or notification is prepared.
                    if (responsibleUser is not null)
                    {
                        var subject = "Risk Control Assignment Notification";
                        var type = "Risk Control Assignment";
                        // The title is HTML-encoded because the body is HTML and the title sits
                        // inside a bold tag.
                        var mailBody = $"You have been assigned as the responsible person for a Risk Control : <b>" + WebUtility.HtmlEncode(entity.Title) + "</b>. Please log in to the system to review the control details, implement the required control measures, and ensure it is completed and effective by the due date.";
                        var sendEmail = new SendEmail
                        {
                            Email = responsibleUser.Email,
                            FromName = currentUser.FirstName + " " + currentUser.LastName,
                            ToName = responsibleUser.FirstName + " " + responsibleUser.LastName
                        };
                        sendEmail.CreatedBy = currentUser.Id;
                        sendEmail.CreatedDate = DateTime.UtcNow;
                        // The caller is named as sender; this call runs before SaveAsync below.
                        _sendEmailRepository.AddAsignmentEmails(sendEmail, mailBody, subject, type);
                        var notifications = new UserNotificationDto
                        {

                            Id = entity.Id,
                            UserId = entity.ResponsibleId,
                            NotificationsType = NotificationsType.RiskAssigned,
                            Title = entity.Title,


                        };

                        // The notification uses the new control's id and title and targets the
                        // responsible user.
                        _userNotificationRepository.AddAssigmentNotifcation(notifications);
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "email does not sent");
                }

                // This single call commits the risk status change and the new control staged
                // above.
                var result = await _uow.SaveAsync(cancellationToken);
              

                // A negative count from SaveAsync is treated as failure and no DTO is returned.
                if (result < 0)
                {
                    return ServiceResponse<RiskControlDto>.Return500();
                }

                // The responsible user is loaded after saving so that the returned DTO can carry
                // that person's details; if no user is found, the navigation stays unset.
                var responsibleBy = await _userRepository.All.FirstOrDefaultAsync(c => c.Id == entity.ResponsibleId);
                if (responsibleBy != null)
                {
                    entity.ResponsibleBy = responsibleBy;
                }
              

                return ServiceResponse<RiskControlDto>.ReturnResultWith201(_mapper.Map<RiskControlDto>(entity));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while saving RiskControl");
                return ServiceResponse<RiskControlDto>.Return500("Error while saving RiskControl");
            }
        }
    }
}
