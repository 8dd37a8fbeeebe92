/*
 * Records a new review of a risk. The request is mapped to a RiskReview, its score and risk level
 * are derived from likelihood and impact, and defaults are filled in for the reviewer and the
 * review date before the entity is staged in the repository. Before the unit of work is saved, the
 * assigned reviewer gets an assignment email and an in-app notification; this runs in its own try
 * block, so a failure there is only logged. After the save, the reviewer's user record is attached
 * so the returned DTO carries reviewer details, and the result is a 201 response; any other
 * exception yields a 500.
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
    public class AddRiskReviewCommandHandler : IRequestHandler<AddRiskReviewCommand, ServiceResponse<RiskReviewDto>>
    {
        private readonly IRiskReviewRepository _riskReviewRepository;
        private readonly IRiskMatrixLevelRepository _riskMatrixLevelRepository;
        private readonly IMapper _mapper;

        private readonly ILogger<AddRiskReviewCommandHandler> _logger;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IUserRepository _userRepository;
        /// <summary>
        /// Identity of the calling user. Its Id is the fallback reviewer when the request names
        /// none, and the sender on the assignment email.
        /// </summary>
        private readonly UserInfoToken _userInfoToken;
        private readonly ISendEmailRepository _sendEmailRepository;
        private readonly IUserNotificationRepository _userNotificationRepository;
        private readonly IRiskRepository _riskRepository;

        public AddRiskReviewCommandHandler(IRiskReviewRepository _riskReviewRepository, IRiskMatrixLevelRepository _riskMatrixLevelRepository,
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

        public async Task<ServiceResponse<RiskReviewDto>> Handle(AddRiskReviewCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Mapping comes first so that the explicit assignments below override whatever the
                // mapper copied for score, level, reviewer and date.
                RiskReview entity = _mapper.Map<RiskReview>(request);
                // The score is the product of the two ratings; for example, likelihood 3 and
                // impact 4 give 12.
                int riskScore = request.Likelihood * request.Impact;
                // The matrix level is picked by an inclusive range test on ScoreMin and ScoreMax.
                // A score of 12 matches a row spanning 10 to 15, and if ranges overlap, the first
                // row the query returns wins.
                RiskMatrixLevel matrixLevel = await _riskMatrixLevelRepository.All.Where(c => c.ScoreMin <= riskScore && c.ScoreMax >= riskScore).FirstOrDefaultAsync();
                entity.RiskScore = riskScore;
                // When the request names no reviewer, the caller becomes the reviewer of their own
                // assessment.
                entity.ReviewerId = !request.ReviewerId.HasValue ? _userInfoToken.Id: request.ReviewerId.Value;
                entity.RiskLevel = matrixLevel.RiskLevel;
                // DateTime.MinValue is the default of an unset DateTime, so an omitted date
                // becomes the current UTC time.
                entity.ReviewDate = request.ReviewDate == DateTime.MinValue? DateTime.UtcNow : request.ReviewDate;
                // The review is only staged here; nothing reaches the database until SaveAsync
                // further down.
                _riskReviewRepository.Add(entity);
                var risk = await _riskRepository.All.Where(c => c.Id == request.RiskId).FirstOrDefaultAsync();
                // Notification work is isolated so that any exception while building the email or
                // notification is logged and the review is still saved.
                try
                {
                    // One query fetches both the caller and the reviewer. When they are the same
                    // user, the single matching row serves as both sender and recipient.
                    var userIds = new[] { _userInfoToken.Id, entity.ReviewerId };

                    var users = await _userRepository.All
                        .Where(u => userIds.Contains(u.Id))
                        .ToListAsync();

                    var currentUser = users.FirstOrDefault(u => u.Id == _userInfoToken.Id);

                    var reviewerUser = users.FirstOrDefault(u => u.Id == entity.ReviewerId);
                    // No email or notification is produced when the reviewer Id matches no user.
                    if (reviewerUser != null)
                    {
                            string subject = "Risk Review Assignment Notification";
                            string topic = "Risk Review Assignment";
                            // The risk title is HTML-encoded because it is placed inside a bold
                            // tag in the email body.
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
                        // The notification goes to the reviewer with the review-assignment type
                        // and the review's Id; if the risk was not found, the title is left empty.
                        var userNotification = new UserNotificationDto()
                        {
                            Id = entity.Id,
                            UserId = entity.ReviewerId,
                            NotificationsType = NotificationsType.ReviewAssigment,
                            Title = risk != null? risk.Title : ""
                        };
                        _userNotificationRepository.AddAssigmentNotifcation(userNotification);
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "email does not sent");
                }
                int result = await _uow.SaveAsync(cancellationToken);
                // A negative count from SaveAsync is treated as failure and returns a 500 with no
                // result.
                if (result < 0)
                {
                    return ServiceResponse<RiskReviewDto>.Return500();
                }
                // The reviewer is read again after the save and set on the navigation property so
                // the mapped DTO includes reviewer details; if no user matches, Reviewer is left
                // as it was.
                var user = await _userRepository.All.Where(c => c.Id == entity.ReviewerId).FirstOrDefaultAsync();
                if (user != null)
                {
                    entity.Reviewer = user;
                }
                return ServiceResponse<RiskReviewDto>.ReturnResultWith201(_mapper.Map<RiskReviewDto>(entity));

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Erorr while saving Riskreview");
                return ServiceResponse<RiskReviewDto>.Return500("Error while saving RiskReview");
            }
        }
    }
}
