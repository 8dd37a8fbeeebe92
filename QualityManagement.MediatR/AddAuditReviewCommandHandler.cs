/*
 * Records a review of an audit. It sets the audit's status to the requested one, logs a snapshot
 * of the audit as a ReviewAudit entry, and adds a reviewer row. For ReviewRejected and Rework it
 * also notifies the audit's auditor and queues an e-mail to them, sent from the caller and giving
 * the reason. The audit, the log and the reviewer row are staged on their repositories and written
 * by the single SaveAsync at the end. Any exception is logged and answered with 500.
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
using QualityManagement.MediatR;
using QualityManagement.Repository;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class AddAuditReviewCommandHandler : IRequestHandler<AddAuditReviewCommand, ServiceResponse<AuditReviewerDto>>
    {
        IAuditReviewerRepository _auditReviewerRepository;
        private readonly IAuditRepository _auditRepository;
        IMapper _mapper;
        private readonly UserInfoToken _userInfoToken;
        private readonly IAuditResponseLogRepository _auditResponseLogRepository;
        private readonly IUserNotificationRepository _userNotificationRepository;
        private readonly IUserRepository _userRepository;
        private readonly ISendEmailRepository _sendEmailRepository;
        readonly IUnitOfWork<QMSDbContext> _uow;
        ILogger<AddAuditReviewCommandHandler> _logger;
        public AddAuditReviewCommandHandler(IAuditReviewerRepository auditReviewerRepository, IMapper _mapper, IAuditRepository auditRepository, UserInfoToken userInfoToken, IAuditResponseLogRepository auditResponseLogRepository, IUserNotificationRepository userNotificationRepository, IUserRepository userRepository, ISendEmailRepository sendEmailRepository, IUnitOfWork<QMSDbContext> _uow, ILogger<AddAuditReviewCommandHandler> _logger)
        {
            this._auditReviewerRepository = auditReviewerRepository;
            this._mapper = _mapper;
            this._auditRepository = auditRepository;
            this._userInfoToken = userInfoToken;
            this._auditResponseLogRepository = auditResponseLogRepository;
            this._userNotificationRepository = userNotificationRepository;
            this._userRepository = userRepository;
            this._sendEmailRepository = sendEmailRepository;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<AuditReviewerDto>> Handle(AddAuditReviewCommand request, CancellationToken cancellationToken)
        {
            try
            {
                Audit? audit = await _auditRepository.FindAsync(request.AuditId);
                if (audit == null)
                {
                    return ServiceResponse<AuditReviewerDto>.Return404("Audit not found");
                }
                // The status is set before the mapping below, so the log snapshot taken from the
                // audit already carries the new status.
                audit.Status = request.Status;
                _auditRepository.Update(audit);
                var auditResponseLog = _mapper.Map<AuditResponseLog>(audit);

                // The log gets an id of its own, replacing whatever the mapping copied from the
                // audit.
                auditResponseLog.Id = Guid.NewGuid();
                auditResponseLog.CreatedBy = _userInfoToken.Id;
                auditResponseLog.CreatedDate = DateTime.UtcNow;
                auditResponseLog.LogStatus = LogStatus.ReviewAudit;
                _auditResponseLogRepository.Add(auditResponseLog);
                // Finds this audit's latest earlier review by ReviewedOn. Its reviewer is carried
                // into the new row, so the reviewer stays the same across rounds. On the first
                // review there is none, and the caller becomes the reviewer.
                var auditerData = await _auditReviewerRepository.All.OrderByDescending(c => c.ReviewedOn).Where(c => c.AuditId == audit.Id).FirstOrDefaultAsync();
                AuditReviewer auditReview = new AuditReviewer()
                {
                    Id = Guid.NewGuid(),
                    AuditId = request.AuditId,
                    Comments = request.Comments,
                    AuditStatus = request.Status,
                    ReviewedOn = DateTime.UtcNow,
                    ReviewerId = auditerData?.ReviewerId ?? _userInfoToken.Id,
                    SubmitterId = _userInfoToken.Id
                };
                _auditReviewerRepository.Add(auditReview);
                if (request.Status == AUDIT_STATUS.ReviewRejected || request.Status == AUDIT_STATUS.Rework)
                {
                    string notificationMessage=null;
                    if(request.Status == AUDIT_STATUS.ReviewRejected)
                    {
                         notificationMessage = $"The audit \"{audit.Title}\" has been rejected. Reason: {auditReview.Comments}";
                    }
                    else if(request.Status == AUDIT_STATUS.Rework)
                    {
                        notificationMessage = $"The audit \"{audit.Title}\" has been sent back for rework. Reason: {auditReview.Comments}";
                    }
                    // The notification type follows the status: ReviewRejected gives
                    // ReviewRejected, and Rework gives ReworkRequested.
                    NotificationAuditDto notificationAudit = new NotificationAuditDto
                    {
                        AuditId = audit.Id,
                        UserId = audit.AuditorId,
                        Message = notificationMessage,
                        Title = audit.Title,
                        NotificationsType = (request.Status == AUDIT_STATUS.ReviewRejected) ? NotificationsType.ReviewRejected : NotificationsType.ReworkRequested
                    };

                    _userNotificationRepository.AddUserNotificationByAudit(notificationAudit);
                    // The e-mail needs both users. If either lookup yields null, reading Email
                    // throws, and the catch answers 500, so nothing is saved.
                    var auditorUserInfo = await _userRepository.FindAsync(audit.AuditorId);
                    var submitterUserinfo = await _userRepository.FindAsync(_userInfoToken.Id);
                    #region email share section 
                    _sendEmailRepository.AddAuditEmails(new SendEmail()
                    {
                        Email = auditorUserInfo.Email,
                        FromEmail = submitterUserinfo.Email,
                        FromName = submitterUserinfo.FirstName + " " + submitterUserinfo.LastName,
                        ToName = auditorUserInfo.FirstName + " " + auditorUserInfo.LastName,
                        CreatedBy = _userInfoToken.Id,
                        CreatedDate = DateTime.UtcNow
                    }, notificationMessage);

                    #endregion
                }



                // Only a negative count counts as failure here. A save that reports 0 rows still
                // answers 201.
                if (await _uow.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<AuditReviewerDto>.Return500();
                }
                // Answers with the new reviewer row, not with the updated audit.
                return ServiceResponse<AuditReviewerDto>.ReturnResultWith201(_mapper.Map<AuditReviewerDto>(auditReview));
            }
            catch (Exception ex)
            {

                _logger.LogError(ex, "Erorr while saving AuditReview");
                return ServiceResponse<AuditReviewerDto>.Return500("Error while Saving AuditReview");

            }


        }
    }
}
