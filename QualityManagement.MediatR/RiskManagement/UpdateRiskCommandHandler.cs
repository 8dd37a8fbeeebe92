/*
 * Updates an existing risk in several steps. It returns 404 when the risk does not exist. It
 * refuses a move to Closed or Review with 409 while controls are still active. When the assignee
 * changes, it sends the new assignee an email and an in-app notification. It then recomputes the
 * score and level from the risk matrix and maps the request onto the loaded entity. The update and
 * a new log row are saved in one unit-of-work call, and the risk is reloaded with its category,
 * assignee and creator to build the returned RiskDto.
 */
using System.Net;
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Entities.RiskManagment;
using QualityManagement.Helper;
using Microsoft.Extensions.Logging;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Domain;
using QualityManagement.Repository;
using QualityManagement.Repository.RiskManagment;

namespace QualityManagement.MediatR.RiskManagement
{
    public class UpdateRiskCommandHandler : IRequestHandler<UpdateRiskCommand, ServiceResponse<RiskDto>>
    {
        private readonly IRiskRepository _riskRepository;
        private readonly IRiskMatrixLevelRepository _riskMatrixLevelRepository;
        private readonly IRiskLogRepository _riskLogRepository;
        private readonly IRiskControlRepository _riskControlRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<UpdateRiskCommandHandler> _logger;
        private readonly IUserRepository _userRepository;
        private readonly ISendEmailRepository _sendEmailRepository ;
        private readonly UserInfoToken _userInfoToken;
        private readonly IUserNotificationRepository _userNotificationRepository;

        public UpdateRiskCommandHandler(
            IRiskRepository _riskRepository,
            IRiskMatrixLevelRepository _riskMatrixLevelRepository,
            IRiskLogRepository _riskLogRepository,
            IRiskControlRepository _riskControlRepository,
            IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<UpdateRiskCommandHandler> _logger, IUserRepository _userRepository, ISendEmailRepository _sendEmailRepository,UserInfoToken _userInfoToken,        IUserNotificationRepository _userNotificationRepository)
        {
            this._riskRepository = _riskRepository;
            this._riskMatrixLevelRepository = _riskMatrixLevelRepository;
            this._riskLogRepository = _riskLogRepository;
            this._riskControlRepository = _riskControlRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
            this._userRepository = _userRepository;
            this._sendEmailRepository = _sendEmailRepository;
            this._userInfoToken = _userInfoToken;
            this._userNotificationRepository = _userNotificationRepository;


        }
        public async Task<ServiceResponse<RiskDto>> Handle(UpdateRiskCommand request, CancellationToken cancellationToken)
        {
            RiskMatrixLevel matrix;
            RiskLog riskLog;
            Risk? entityExist;
            try
            {
                entityExist = await _riskRepository.All.Where(c => c.Id == request.Id).FirstOrDefaultAsync();
                if (entityExist == null)
                {
                    return ServiceResponse<RiskDto>.Return404("risk not found");
                }

                // Moving to Closed or Review is refused with 409 while any control of this risk is
                // Open, UnderReiview or Inprogress; other target statuses skip this check.
                if (request.Status == RiskStatusEnum.Closed || request.Status == RiskStatusEnum.Review)
                {
                    var hasOpenControls = await _riskControlRepository.All
                        .Where(c => c.RiskId == entityExist.Id)
                        .AnyAsync(c => c.Status == RiskStatusEnum.Open || c.Status == RiskStatusEnum.UnderReiview || c.Status == RiskStatusEnum.Inprogress);

                    if (hasOpenControls)
                    {
                        return ServiceResponse<RiskDto>.Return409("All Risk Control must be Closed or Reviewed first.");
                    }
                }


                // Notifications go out only when the assignee actually differs from the stored
                // one, so saving a risk unchanged sends nothing.
                if (request.AssignedToId != entityExist.AssignedToId)
                {
                    // This inner try keeps a failed lookup, email or notification from aborting
                    // the update: the error is logged and the save continues.
                    try
                    {
                        // Both users are fetched in one query. If the current user is also the new
                        // assignee, the query returns a single row that serves as both creator and
                        // assignee.
                        var userIds = new[] { _userInfoToken.Id, request.AssignedToId };

                        var users =  await _userRepository.All
                            .Where(u => userIds.Contains(u.Id))
                            .ToListAsync();

                        var creator = users.FirstOrDefault(u => u.Id == _userInfoToken.Id);
                        var assignedUser = users.FirstOrDefault(u => u.Id == request.AssignedToId);

                        // If the new assignee id matches no user, neither the email nor the
                        // notification is created.
                        if (assignedUser != null)
                        {
                            string subject = "Risk Assignment Notification";
                            string? typeFromWhere = "Risk Assignment";
                            string body =
                                $"You have been assigned as the responsible person for a Risk : <b>{WebUtility.HtmlEncode(request.Title)}</b>. " +
                                $"Please log in to the system to review the risk details, assess its impact, and take the necessary actions to mitigate or manage it before the due date.";

                            _sendEmailRepository.AddAsignmentEmails(new()
                            {
                                Email = assignedUser.Email,
                                FromName = creator.FirstName + " " + creator.LastName,
                                ToName = assignedUser.FirstName + " " + assignedUser.LastName,
                                CreatedBy = creator.Id,
                                CreatedDate = DateTime.UtcNow,

                            }, body, subject, typeFromWhere);

                            // The notification carries the risk's id, so it points at the risk
                            // rather than at a new notification record.
                            var newNotifcation = new UserNotificationDto()
                            {
                                Id = entityExist.Id,
                                UserId = request.AssignedToId,
                                NotificationsType = NotificationsType.RiskAssignment,
                                Title = request.Title,
                            };
                            _userNotificationRepository.AddAssigmentNotifcation(newNotifcation);
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e,"email does not sent");
                    }
                }
                    


                // The score is likelihood times severity. For example, likelihood 3 and severity 4
                // give 12, and the first matrix row with ScoreMin ≤ 12 ≤ ScoreMax supplies the
                // level.
                int riskScore = request.Likelihood * request.Severity;
                matrix = await _riskMatrixLevelRepository.All.Where(c =>
                    c.ScoreMin <= riskScore &&
                    c.ScoreMax >= riskScore).FirstOrDefaultAsync();

                // The request is mapped onto the already-loaded entity, so fields not covered by
                // the mapping keep their stored values.
                entityExist = _mapper.Map<UpdateRiskCommand, Risk>(request, entityExist);
                // Score and level are set after the mapping so the computed values override
                // whatever the request carried. When no matrix row covers the score, the level is
                // a single space.
                entityExist.RiskScore = riskScore;
                entityExist.RiskLevel = matrix != null ? matrix.RiskLevel : " ";

                // The log row is a copy of the updated entity. It gets a fresh Guid so its key
                // does not reuse the risk's id, and it is tagged as an update.
                riskLog = _mapper.Map<RiskLog>(entityExist);
                riskLog.Id = Guid.NewGuid();
                riskLog.LogStatus = LogStatus.Update;
                _riskRepository.Update(entityExist);
                _riskLogRepository.Add(riskLog);
                // One save commits both the risk update and its log row.
                var result = await _uow.SaveAsync(cancellationToken);

                // A negative save result is treated as failure and returns 500 without reloading.
                if (result < 0)
                {
                    return ServiceResponse<RiskDto>.Return500();
                }
                
                // The risk is reloaded with its category, assignee and creator so the mapped
                // RiskDto includes those related entities.
                entityExist = await _riskRepository.AllIncluding(c=>c.RiskCategory,c=>c.AssignedTo,c=>c.CreatedUser).Where(c => c.Id == request.Id).FirstOrDefaultAsync();
                return ServiceResponse<RiskDto>.ReturnResultWith201(_mapper.Map<RiskDto>(entityExist));
            }
            catch (Exception e)
            {
                // Any exception outside the notification block, including from the save, ends here
                // and yields a 500.
                _logger.LogError(e, "Error while saving risk");
                return ServiceResponse<RiskDto>.Return500("Error while saving risk");
            }
        }

    }
}
