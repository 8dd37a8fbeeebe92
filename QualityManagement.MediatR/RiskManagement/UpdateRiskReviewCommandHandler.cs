/*
 * Updates an existing risk review. It loads the review by Id and returns 404 if it is absent, and
 * sends an assignment email and notification when the request names a different reviewer. It then
 * maps the request onto the stored entity, recalculates score and risk level, fills reviewer and
 * date defaults, and saves through the unit of work. The reviewer comparison must run before the
 * mapping step, because mapping overwrites the stored ReviewerId that the comparison reads. As
 * when a review is added, notification failures are only logged, the reviewer's user record is
 * attached after the save, and the response is a 201 with the mapped DTO.
 */
using AutoMapper;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using QualityManagement.Repository.RiskManagment;
using Microsoft.EntityFrameworkCore;
using MediatR;
using QualityManagement.Data.Entities;
using Microsoft.Extensions.Logging;
using QualityManagement.Data;

namespace QualityManagement.MediatR.RiskManagement
{
    public class UpdateRiskReviewCommandHandler : IRequestHandler<UpdateRiskReviewCommand, ServiceResponse<RiskReviewDto>>
    {
        private readonly IRiskReviewRepository _riskReviewRepository;
        private readonly IRiskMatrixLevelRepository _riskMatrixLevelRepository;
        private readonly IMapper _mapper;
        private readonly ILogger<AddRiskReviewCommandHandler> _logger;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IUserRepository _userRepository;
        /// <summary>
        /// Caller identity. Its Id is the fallback reviewer and the sender on the assignment email.
        /// </summary>
        private readonly UserInfoToken _userInfoToken;
        private readonly ISendEmailRepository _sendEmailRepository;
        private readonly IUserNotificationRepository _userNotificationRepository;
        private readonly IRiskRepository _riskRepository;

        public UpdateRiskReviewCommandHandler(IRiskReviewRepository _riskReviewRepository, IRiskMatrixLevelRepository _riskMatrixLevelRepository,
            IMapper _mapper, ILogger<AddRiskReviewCommandHandler> _logger, IUnitOfWork<QMSDbContext> _uow,
            IUserRepository _userRepository, UserInfoToken _userInfoToken,
              ISendEmailRepository _sendEmailRepository, IUserNotificationRepository _userNotificationRepository,
              IRiskRepository _riskRepository)
        {
            this._riskReviewRepository = _riskReviewRepository;
            this._riskMatrixLevelRepository = _riskMatrixLevelRepository;
            this._mapper = _mapper;
            this._logger = _logger;
            this._uow = _uow;
            this._userRepository = _userRepository;
            this._userInfoToken = _userInfoToken;
            this._sendEmailRepository = _sendEmailRepository;
            this._userNotificationRepository = _userNotificationRepository;
            this._riskRepository = _riskRepository;
        }

        public async Task<ServiceResponse<RiskReviewDto>> Handle(UpdateRiskReviewCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var entityExist = await _riskReviewRepository.All.Where(c => c.Id == request.Id).FirstOrDefaultAsync();
                if (entityExist == null)
                {
                    return ServiceResponse<RiskReviewDto>.Return404("Risk Review not Found");
                }
                // The risk is loaded up front so its title can go into the email and the
                // notification.
                var risk = await _riskRepository.All.Where(c => c.Id == request.RiskId).FirstOrDefaultAsync();
                // Compares the nullable request value with the stored reviewer. A null request
                // ReviewerId never equals a stored value, so it also enters this block; no user
                // then matches it, so nothing is sent, even though the reviewer later falls back
                // to the caller.
                if (!(request.ReviewerId== entityExist.ReviewerId))
                {
                    try
                    {
                        // The caller and the new reviewer are fetched in a single query; in the
                        // null case above, only the caller matches.
                        var userIds = new[] { _userInfoToken.Id, request.ReviewerId };

                        var users = await _userRepository.All
                            .Where(u => userIds.Contains(u.Id))
                            .ToListAsync();

                        var currentUser = users.FirstOrDefault(u => u.Id == _userInfoToken.Id);

                        var reviewerUser = users.FirstOrDefault(u => u.Id == request.ReviewerId);
                        // Reaching this branch means request.ReviewerId has a value, which is why
                        // .Value is used directly below.
                        if (reviewerUser != null)
                        {

                            string subject = "Risk Review Assignment Notification";
                            string topic = "Risk Review Assignment";
                            // The title is HTML-encoded because it sits inside a bold tag in the
                            // email body.
                            string emailBody =
                                $"You have been assigned as the reviewer for a Risk : <b>{System.Net.WebUtility.HtmlEncode(risk.Title)}</b>. " +
                                "Please log in to the system to review the risk details, evaluate its likelihood and impact, " +
                                "assess the effectiveness of controls, and provide your comments and recommendations before the review date.";

                            _sendEmailRepository.AddAsignmentEmails(new SendEmail
                            {
                                Email = reviewerUser.Email,
                                FromName = currentUser.FirstName + " " + currentUser.LastName,
                                ToName = reviewerUser.FirstName + " " + reviewerUser.LastName,
                                CreatedBy = currentUser.Id,
                                CreatedDate = DateTime.UtcNow,
                            }, emailBody, subject, topic);
                            // Same notification shape as when a review is added, addressed to the
                            // newly assigned reviewer and carrying the existing review's Id.
                            var userNotification = new UserNotificationDto()
                            {
                                Id = entityExist.Id,
                                UserId =   request.ReviewerId.Value,
                                NotificationsType = NotificationsType.ReviewAssigment,
                                Title = risk != null ? risk.Title : ""
                            };
                            _userNotificationRepository.AddAssigmentNotifcation(userNotification);
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex, "email does not sent");
                    }
                }
                // Copies the request fields onto the loaded entity; the derived fields set right
                // after take precedence over what the mapper wrote.
                _mapper.Map(request, entityExist);
                // The score is recomputed on every update; for example, likelihood 2 and impact 5
                // give 10, which is then matched to the level whose inclusive ScoreMin to ScoreMax
                // range contains 10.
                int riskScore = request.Likelihood * request.Impact;
                RiskMatrixLevel matrixLevel = await _riskMatrixLevelRepository.All.Where(c => c.ScoreMin <= riskScore && c.ScoreMax >= riskScore).FirstOrDefaultAsync();
                entityExist.RiskScore = riskScore;
                entityExist.ReviewerId = !request.ReviewerId.HasValue ? _userInfoToken.Id : request.ReviewerId.Value;
                entityExist.RiskLevel = matrixLevel.RiskLevel;
                // An unset date (DateTime.MinValue) is replaced by the current UTC time, so an
                // update sent without a date resets the review date.
                entityExist.ReviewDate = request.ReviewDate == DateTime.MinValue ? DateTime.UtcNow : request.ReviewDate;
                _riskReviewRepository.Update(entityExist);
                int result = await _uow.SaveAsync(cancellationToken);
                // A negative save count means failure and yields a 500.
                if (result < 0)
                {
                    return ServiceResponse<RiskReviewDto>.Return500();
                }
                // The reviewer is read again after saving so the DTO reflects the new assignment;
                // if no user matches, Reviewer is left unchanged.
                var user = await _userRepository.All.Where(c => c.Id == entityExist.ReviewerId).FirstOrDefaultAsync();
                if (user != null)
                {
                    entityExist.Reviewer = user;
                }
                return ServiceResponse<RiskReviewDto>.ReturnResultWith201(_mapper.Map<RiskReviewDto>(entityExist));

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Erorr while saving Riskreview");
                return ServiceResponse<RiskReviewDto>.Return500("Error while saving RiskReview");
            }
        }
    }
}
