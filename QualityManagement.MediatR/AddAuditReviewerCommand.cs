/*
 * Assigns a reviewer to an audit. The handler loads the audit and sets its status to Submitted. It
 * adds a response-log entry marked AssignedReviewer and creates an AuditReviewer row with the
 * current user as submitter. It then queues an in-app notification and an email to the reviewer,
 * and persists all of these with one unit-of-work save at the end. The validator rejects requests
 * whose audit or reviewer id is the empty Guid.
 */
using AutoMapper;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// AutoMapper maps this request straight onto the AuditReviewer entity, so its property names
    /// feed the new reviewer row.
    /// </summary>
    public class AddAuditReviewerCommand : IRequest<ServiceResponse<AuditReviewerDto>>
    {
        public Guid AuditId { get; set; }
        public Guid ReviewerId { get; set; }
        public string Comments { get; set; }
    }

    public class AddAuditReviewerCommandHandler : IRequestHandler<AddAuditReviewerCommand, ServiceResponse<AuditReviewerDto>>
    {
        private IAuditReviewerRepository _auditReviewerRepository;
        private IMapper _mapper;
        private IAuditRepository _auditRepository;
        private UserInfoToken _userInfoToken;
        private IAuditResponseLogRepository _auditResponseLogRepository;
        private IUserNotificationRepository _userNotificationRepository;
        private ISendEmailRepository _sendEmailRepository;
        private IUserRepository _userRepository;
        /// <summary>
        /// Its single SaveAsync call at the end of Handle writes the audit update, log entry,
        /// reviewer row, notification and email queued by the repository calls before it.
        /// </summary>
        private IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<AddAuditReviewerCommandHandler> _logger;

        public AddAuditReviewerCommandHandler(IAuditReviewerRepository auditReviewerRepository, IMapper _mapper, IAuditRepository auditRepository, UserInfoToken userInfoToken, IAuditResponseLogRepository auditResponseLogRepository, IUserNotificationRepository userNotificationRepository, ISendEmailRepository sendEmailRepository, IUserRepository userRepository, IUnitOfWork<QMSDbContext> _uow, ILogger<AddAuditReviewerCommandHandler> _logger)
        {
            _auditReviewerRepository = auditReviewerRepository;
            this._mapper = _mapper;
            _auditRepository = auditRepository;
            _userInfoToken = userInfoToken;
            _auditResponseLogRepository = auditResponseLogRepository;
            _userNotificationRepository = userNotificationRepository;
            _sendEmailRepository = sendEmailRepository;
            _userRepository = userRepository;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<AuditReviewerDto>> Handle(AddAuditReviewerCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The entity is mapped before the audit lookup, but the review date, status and
                // submitter are only filled in after the audit is found.
                var entity = _mapper.Map<AuditReviewer>(request);
                var audit = await _auditRepository.FindAsync(request.AuditId);
                if (audit == null)
                {
                    // Returning here happens before any repository call, so an unknown audit
                    // leaves nothing to save.
                    return ServiceResponse<AuditReviewerDto>.Return404("Audit not found");
                }
                if (audit != null)
                {
                    audit.Status = AUDIT_STATUS.Submitted;
                    _auditRepository.Update(audit);
                    // The log entry starts as a mapped copy of the audit. A new Id is assigned
                    // afterwards so the entry gets its own key whatever the mapping set.
                    var auditResponseLog = _mapper.Map<AuditResponseLog>(audit);
                    auditResponseLog.Id = Guid.NewGuid();
                    auditResponseLog.CreatedBy = _userInfoToken.Id;
                    auditResponseLog.CreatedDate = DateTime.UtcNow;
                    auditResponseLog.LogStatus = LogStatus.AssignedReviewer;
                    _auditResponseLogRepository.Add(auditResponseLog);
                }
                // The reviewer row repeats the audit's Submitted status and records the current
                // user, not the reviewer, as submitter.
                entity.ReviewedOn = DateTime.UtcNow;
                entity.AuditStatus = AUDIT_STATUS.Submitted;
                entity.SubmitterId = _userInfoToken.Id;
                _auditReviewerRepository.Add(entity);
                // The notification message is reused below as the email body, so changing this
                // text changes both.
                var notificationAudit = new NotificationAuditDto()
                {
                    AuditId = audit.Id,
                    UserId = request.ReviewerId,
                    Message = "You have been assigned the audit \"" + audit.Title + "\" for review.",
                    Title = audit.Title,
                    NotificationsType = NotificationsType.Assign_Reviewer

                };
                _userNotificationRepository.AddUserNotificationByAudit(notificationAudit);
                // Both users are loaded to fill in the email's sender and recipient addresses and
                // full names, built as first name, a space, then last name.
                var reviewerUserInfo = await _userRepository.FindAsync(request.ReviewerId);
                var submitterUserInfo = await _userRepository.FindAsync(_userInfoToken.Id);
                _sendEmailRepository.AddAuditEmails(new Data.SendEmail()
                {
                    Email = reviewerUserInfo.Email,
                    FromEmail = submitterUserInfo.Email,
                    FromName=submitterUserInfo.FirstName+" "+ submitterUserInfo.LastName,
                    ToName= reviewerUserInfo.FirstName + " " + reviewerUserInfo.LastName,
                    CreatedBy= _userInfoToken.Id,
                    CreatedDate = DateTime.UtcNow
                }, notificationAudit.Message);
                // Only a negative result from SaveAsync is treated as failure. Zero or more
                // changed rows count as success and return 201.
                if (await _uow.SaveAsync(cancellationToken) < 0)
                    return ServiceResponse<AuditReviewerDto>.Return500();

                return ServiceResponse<AuditReviewerDto>.ReturnResultWith201(_mapper.Map<AuditReviewerDto>(entity));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Erorr while saving AuditReviwer");
                return ServiceResponse<AuditReviewerDto>.Return500("Error while Saving AuditReviwer");
            }
        }
    }



    public class AddAuditReviewerCommandValidator : AbstractValidator<AddAuditReviewerCommand>
    {
        public AddAuditReviewerCommandValidator()
        {
            RuleFor(c => c.AuditId)
                .Must(NotEmptyGuid)
                .WithMessage("Audit Id is required");
            RuleFor(c => c.ReviewerId)
                .Must(NotEmptyGuid)
                .WithMessage("Reviewer Id is required");

        }

        /// <summary>
        /// An id counts as missing only when it equals Guid.Empty.
        /// </summary>
        bool NotEmptyGuid(Guid p)
        {
            return p != Guid.Empty;
        }
    }
}
