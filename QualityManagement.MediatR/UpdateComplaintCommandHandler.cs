/*
 * Handles a complaint update. It loads the complaint, refuses a title already used by another
 * complaint, and blocks a move to Closed or Rejected while actions or investigations are
 * unfinished. When the assignee changes it emails and notifies the new user. It then maps the
 * request onto the loaded entity, adds an audit log row and saves both through one unit of work,
 * returning the reloaded complaint with its assignee and type. Outcomes come back as status-coded
 * ServiceResponse values, never as thrown exceptions.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;

using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Linq;
using System.Net;

namespace QualityManagement.MediatR
{
    public class UpdateComplaintCommandHandler : IRequestHandler<UpdateComplaintCommand, ServiceResponse<ComplaintDto>>
    {
        private IComplaintRepository _complaintRepository;
        private IComplaintLogRepository _complaintLogRepository { get; set; }
        private IMapper _mapper;
        private IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<UpdateComplaintCommandHandler> _logger;
        private IUserRepository _userRepository;
        private ISendEmailRepository _sendEmailRepository;
        /// <summary>
        /// Identifies the current user; its Id becomes the email sender, and the author recorded on
        /// the log row.
        /// </summary>
        private UserInfoToken _userInfoToken;

        private IComplaintActionRepository _complaintActionRepository;
        private IComplaintInvestigationRepository _complaintInvestigationRepository;
        private IUserNotificationRepository _userNotificationRepository;
        public UpdateComplaintCommandHandler(
            IComplaintRepository _complaintRepository,
            IComplaintLogRepository _complaintLogRepository,
            IMapper _mapper,
            IUnitOfWork<QMSDbContext> _uow,
            ILogger<UpdateComplaintCommandHandler> _logger,
            IUserRepository _userRepository,
            IEmailSMTPSettingRepository _emailSMTPSettingRepository,
            ISendEmailRepository _sendEmailRepository,
            UserInfoToken _userInfoToken,
        IComplaintActionRepository _complaintActionRepository,
            IComplaintInvestigationRepository _complaintInvestigationRepository,
            IUserNotificationRepository _userNotificationRepository
            )
        {
            this._complaintRepository = _complaintRepository;
            this._complaintLogRepository = _complaintLogRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
            this._userRepository = _userRepository;
            this._sendEmailRepository = _sendEmailRepository;
            this._userInfoToken = _userInfoToken;
            this._complaintActionRepository = _complaintActionRepository;
            this._complaintInvestigationRepository = _complaintInvestigationRepository;
            this._userNotificationRepository = _userNotificationRepository;
        }
        public async Task<ServiceResponse<ComplaintDto>> Handle(UpdateComplaintCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // This instance is later overwritten in place by the mapper, so any stored value
                // that must be compared, such as the assignee, has to be read before mapping.
                var entityExist = await _complaintRepository.All.Where(c => c.Id == request.Id).FirstOrDefaultAsync();
                if (entityExist == null)
                {
                    return ServiceResponse<ComplaintDto>.Return404("Complaint not found");
                }
                // The title match ignores case and excludes the complaint itself. Renaming "Leak"
                // to "LEAK" passes, while taking another complaint's "leak" returns 409.
                var duplicateEntity = await _complaintRepository.All.Where(c => c.Id != request.Id && (c.Title.ToLower() == request.Title.ToLower())).FirstOrDefaultAsync();
                if (duplicateEntity != null)
                {
                    return ServiceResponse<ComplaintDto>.Return409("Complaint title already exist");
                }
                // Only closing or rejecting triggers these checks; other status changes skip both
                // counts.
                if (request.Status == ComplaintStatusEnum.Closed || request.Status == ComplaintStatusEnum.Rejected)
                {
                    // Open, InProgress, Overdue and OverdueInProgress count as unfinished, and a
                    // single such action is enough to block the change.
                    var countComplaintActions = await _complaintActionRepository.All.Where(c => c.ComplaintId == request.Id && (c.Status == ComplaintActionStatusEnum.Open || c.Status == ComplaintActionStatusEnum.InProgress || c.Status == ComplaintActionStatusEnum.Overdue || c.Status == ComplaintActionStatusEnum.OverdueInProgress)).CountAsync();
                    if (countComplaintActions >= 1)
                    {
                        return ServiceResponse<ComplaintDto>.Return409("All Complaint actions must be closed or rejected first.");
                    }
                    // Investigations use the complaint status enum and the same four unfinished
                    // states.
                    var countcomplaintInvestigations = await _complaintInvestigationRepository.All.Where(c => c.ComplaintId == request.Id && (c.Status == ComplaintStatusEnum.Open || c.Status == ComplaintStatusEnum.InProgress || c.Status == ComplaintStatusEnum.Overdue || c.Status == ComplaintStatusEnum.OverdueInProgress)).CountAsync();
                    if (countcomplaintInvestigations >= 1)
                    {
                        return ServiceResponse<ComplaintDto>.Return409("All Complaint investigation must be closed or rejected first.");
                    }                   
                }            
            // Notifications go out only when the assignee differs from the stored one, which is
            // still unmapped at this point.
            if(entityExist.AssignedToId !=request.AssignedToId)
                {
                    // Sender and assignee are fetched in one query and then picked out of the
                    // result by id.
                    Guid[] userids = { _userInfoToken.Id, request.AssignedToId };
                    var users = await _userRepository.All.Where(u => userids.Contains(u.Id)).ToListAsync();
                    var fromUser = users.FirstOrDefault(u => u.Id == _userInfoToken.Id);
                    var toUser = users.FirstOrDefault(u => u.Id == request.AssignedToId);
                    // Email and notification errors are logged and swallowed so that the complaint
                    // update still proceeds.
                    try
                    {
                        // If no user matches the new assignee id, no email or notification is
                        // sent, and the update still goes ahead.
                        if (toUser != null)
                        {

                            var subjectAssigmentText = "Complaint Assignment Notification";
                            var emailTitleText = "Complaint Assignment";
                            // The title is HTML-encoded because it is embedded inside an HTML
                            // email body.
                            var emailBodyText = $"You have been assigned a new complaint : <b>{WebUtility.HtmlEncode(request.Title)}</b>. Please log in to the system to review the complaint details, take the necessary actions, and update the status accordingly.";
                            _sendEmailRepository.AddAsignmentEmails(new SendEmail
                            {
                                Email = toUser.Email,
                                FromName = fromUser.FirstName + " " + fromUser.LastName,
                                ToName = toUser.FirstName + " " + toUser.LastName,
                                CreatedBy = fromUser.Id,
                                CreatedDate = DateTime.UtcNow

                            }, emailBodyText, subjectAssigmentText, emailTitleText);

                            // The notification's Id is the complaint's id, not a newly generated
                            // one.
                            var userNotificationDto = new UserNotificationDto
                            {
                                Id = entityExist.Id,
                                UserId = request.AssignedToId,
                                NotificationsType = NotificationsType.Complaint,   
                                Title = request.Title,
                            };

                            _userNotificationRepository.AddAssigmentNotifcation(userNotificationDto);
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "email does not sent");
                    }
                }

                // AutoMapper copies the request onto the existing instance and returns that same
                // object, so entity and entityExist are one object.
                Complaint entity = _mapper.Map(request, entityExist);
                // The log row is a snapshot of the complaint after the update. It gets its own new
                // id, the current UTC time and the current user as author, so it does not reuse
                // the complaint's key.
                var complaintLogEntity = _mapper.Map<ComplaintLog>(entity);
                complaintLogEntity.Id = Guid.NewGuid();
                complaintLogEntity.CreatedDate = DateTime.UtcNow;
                complaintLogEntity.CreatedBy = _userInfoToken.Id;
                complaintLogEntity.LogStatus = LogStatus.Updated;
                _complaintRepository.Update(entity);
                _complaintLogRepository.Add(complaintLogEntity);

                // The update and the log row are committed together; only a negative result is
                // treated as failure and mapped to 500.
                if (await _uow.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<ComplaintDto>.Return500();
                }
                // Reloading with AssignedTo and ComplaintType included fills the related data in
                // the returned DTO, and success is reported as 201.
                entity = await _complaintRepository.AllIncluding(c => c.AssignedTo, c => c.ComplaintType).Where(c => c.Id == request.Id).FirstOrDefaultAsync();
                return ServiceResponse<ComplaintDto>.ReturnResultWith201(_mapper.Map<ComplaintDto>(entity));

            }
            catch (Exception ex)
            {
                // Any other exception, from the queries, the mapping or the save, is logged and
                // becomes a 500 with a fixed message.
                _logger.LogError(ex, "Error while Updating Complaint");
                return ServiceResponse<ComplaintDto>.Return500("Error while Updating Complaint");

            }
        }

    }
}
