/*
 * Creates an audit from a template and assigns it to an auditor, refusing with a 409 when the same
 * template already has an open audit. The handler maps the command to an Audit and gives it a new
 * Id, a generated audit number and a score total summed from the template's questions. It then
 * stages an audit response log, an in-app notification, an assignment email and a reviewer record
 * tied to that Id. A single unit-of-work save at the end writes them, and the mapped audit comes
 * back as a 201 result, while any exception is logged and turned into a generic 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Request naming the template to audit and the auditor to assign; its Title is also placed in
    /// the notification and email text.
    /// </summary>
    public class AddAuditCommand : IRequest<ServiceResponse<AuditDto>>
    {
        public Guid AuditTemplateId { get; set; }
        public Guid AuditorId { get; set; }
        public string? Title { get; set; }
        public AUDIT_STATUS Status { get; set; }
    }

    public class AddAuditCommandHandler : IRequestHandler<AddAuditCommand, ServiceResponse<AuditDto>>
    {
        private IAuditRepository _auditRepository;
        private IAuditTemplateRepository _auditTemplateRepository;
        private IAuditResponseLogRepository _auditResponseLogRepository;
        private IAuditReviewerRepository _auditReviewerRepository;
        private IMapper _mapper;
        private IUnitOfWork<QMSDbContext> _uow;
        /// <summary>
        /// Carries the calling user's Id, which becomes the creator of the log and email, the
        /// email's sender and the submitter on the reviewer record.
        /// </summary>
        private UserInfoToken _userInfoToken;
        private IUserRepository _userRepository;
        private ISendEmailRepository _sendEmailRepository;
        private IUserNotificationRepository _userNotificationRepository;
        private ILogger<AddAuditCommandHandler> _logger;
        public AddAuditCommandHandler(IAuditRepository _auditRepository,IAuditTemplateRepository auditTemplateRepository,
            IAuditResponseLogRepository auditResponseLogRepository,
            IAuditReviewerRepository auditReviewerRepository,
            IMapper _mapper,
            IUnitOfWork<QMSDbContext> _uow, UserInfoToken userInfoToken,
            IUserRepository _userRepository, ISendEmailRepository sendEmailRepository, IUserNotificationRepository userNotificationRepository, ILogger<AddAuditCommandHandler> _logger)
        {
            this._auditRepository = _auditRepository;
            this._auditTemplateRepository = auditTemplateRepository;
            this._auditResponseLogRepository = auditResponseLogRepository;
            this._auditReviewerRepository = auditReviewerRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._userInfoToken = userInfoToken;
            this._userRepository = _userRepository;
            this._sendEmailRepository = sendEmailRepository;
            this._userNotificationRepository = userNotificationRepository;
            this._logger = _logger;
        }
        public async Task<ServiceResponse<AuditDto>> Handle(AddAuditCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Any audit of the same template in Created, InProgress or ReAuditRequired status
                // counts as open. Audits in other statuses do not block, so a template can be
                // audited again once its earlier audits leave those three states.
                var isAlredyExist = await _auditRepository.All.Where(c => c.AuditTemplateId == request.AuditTemplateId
                    && (c.Status == AUDIT_STATUS.Created || c.Status == AUDIT_STATUS.InProgress || c.Status == AUDIT_STATUS.ReAuditRequired)).FirstOrDefaultAsync();
                if (isAlredyExist != null)
                {
                    if (isAlredyExist.Status == AUDIT_STATUS.Created || isAlredyExist.Status == AUDIT_STATUS.InProgress || isAlredyExist.Status == AUDIT_STATUS.ReAuditRequired)
                    {
                        return ServiceResponse<AuditDto>.Return409("Audit status is already 'Created' or 'In Progress'");
                    }
                }
                var entity = _mapper.Map<Audit>(request);
                // The Id is set here because the log, notification and reviewer below all
                // reference entity.Id before anything is saved.
                entity.Id = Guid.NewGuid();

                entity.AuditNumber = await _auditRepository.GenerateAuditNumberAsync();

                // Adds up MaxScore over every question of the template in one database query;
                // questions scoring 5, 10 and 15 give a TotalScore of 30.
                var totalScore = await _auditTemplateRepository.AllIncluding(c => c.Questions)
                                          .Where(c => c.Id == request.AuditTemplateId)
                                          .SelectMany(c => c.Questions)
                                          .SumAsync(q => q.MaxScore);
                // When the sum is zero, TotalScore keeps whatever value the mapping gave it.
                if (totalScore > 0)
                {
                    entity.TotalScore = (decimal)totalScore;
                }

                _auditRepository.Add(entity);

                // The log is mapped only after the audit's Id, number and score are set, so any of
                // those fields the mapping copies carry their final values.
                var log = _mapper.Map<AuditResponseLog>(entity);
                log.Id =Guid.NewGuid();
                log.CreatedBy = _userInfoToken.Id;
                log.CreatedDate = DateTime.UtcNow;
                log.LogStatus = LogStatus.New;

                _auditResponseLogRepository.Add(log);

                var obj = new NotificationAuditDto()
                {
                    AuditId = entity.Id,
                    UserId = request.AuditorId,
                    Message = $"You have been assigned the audit \"{entity.Title}.\"",
                    Title = entity.Title,
                    NotificationsType = NotificationsType.AuditRelated
                };
                _userNotificationRepository.AddUserNotificationByAudit(obj);

                // The auditor is the recipient and the calling user is the sender; both names are
                // built as first name, a space, then last name.
                var toUser = await _userRepository.FindAsync(request.AuditorId);
                var fromUser = _userRepository.Find(_userInfoToken.Id);
                _sendEmailRepository.AddAuditEmails(new SendEmail()
                {
                    Email = toUser.Email,
                    FromEmail = fromUser.Email,
                    FromName = fromUser.FirstName + " " + fromUser.LastName,
                    ToName = toUser.FirstName + " " + toUser.LastName,
                    CreatedBy = _userInfoToken.Id,
                    CreatedDate = DateTime.UtcNow
                }, $"You have been assigned the audit \"{entity.Title}.\"");

                // Opens the review trail with the audit's starting status, an empty comment and
                // the calling user as submitter.
                var reviewer = new AuditReviewer
                {
                    Id = Guid.NewGuid(),
                    AuditId = entity.Id,
                    Comments = "",
                    AuditStatus = entity.Status,
                    ReviewedOn = DateTime.UtcNow,
                    SubmitterId = _userInfoToken.Id
                };
                _auditReviewerRepository.Add(reviewer);

                // Only a negative result from SaveAsync counts as failure; zero or a positive
                // count falls through to the 201 response.
                if (await _uow.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<AuditDto>.Return500();
                }

                return ServiceResponse<AuditDto>.ReturnResultWith201(_mapper.Map<AuditDto>(entity));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Erorr while saving Audit");
                return ServiceResponse<AuditDto>.Return500("Error while Saving Audit");
            }
        }
    }
}
