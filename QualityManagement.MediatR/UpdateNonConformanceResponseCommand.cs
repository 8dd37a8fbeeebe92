/*
 * Updates a non-conformance response and, when the responsible person changes, queues an
 * assignment email and an in-app notification for the new person. The handler loads the entity and
 * handles the reassignment first. It then copies the command's fields onto the tracked entity with
 * AutoMapper, saves through the unit of work and returns the entity mapped to
 * NonConformanceResponseDto. Failures while sending the email or notification are logged and do
 * not stop the update; any other exception yields a 500. The validator checks only that Id is not
 * empty.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class UpdateNonConformanceResponseCommand : IRequest<ServiceResponse<NonConformanceResponseDto>>
{
    public Guid Id { get; set; }
    public string? Title { get; set; }
    public Guid? NonConformanceResponseTypeId { get; set; }
    public string? ResponseDescription { get; set; }
    /// <summary>
    /// Compared with the stored value to detect reassignment; a null counts as a change when a
    /// value was stored, but then no email is sent because no user matches.
    /// </summary>
    public Guid? ResponsiblePersonId { get; set; }
    public DateTime? DueDate { get; set; }
    public DateTime? CompletionDate { get; set; }
    public bool IsEffective { get; set; }
    public Guid? VerifiedById { get; set; }
    public DateTime? VerificationDate { get; set; }
}

public class UpdateNonConformanceResponseCommandHandler : IRequestHandler<UpdateNonConformanceResponseCommand, ServiceResponse<NonConformanceResponseDto>>
{
    private readonly INonConformanceResponseRepository _nonConformanceResponseRepository;
    private readonly IMapper _mapper;
    private readonly ILogger<UpdateNonConformanceResponseCommandHandler> _logger;
    private readonly IUnitOfWork<QMSDbContext> _uow;
    /// <summary>
    /// Identity of the caller; its Id names the sender and creator of the assignment email.
    /// </summary>
    private readonly UserInfoToken _userInfoToken;
    private readonly IUserRepository _userRepository;
    private readonly ISendEmailRepository _sendEmailRepository;
    private readonly IUserNotificationRepository _userNotificationRepository;
    public UpdateNonConformanceResponseCommandHandler(INonConformanceResponseRepository _nonConformanceResponseRepository, IMapper _mapper, ILogger<UpdateNonConformanceResponseCommandHandler> _logger, IUnitOfWork<QMSDbContext> _uow, UserInfoToken _userInfoToken, IUserRepository _userRepository, ISendEmailRepository _sendEmailRepository, IUserNotificationRepository _userNotificationRepository)
    {
        this._nonConformanceResponseRepository = _nonConformanceResponseRepository;
        this._mapper = _mapper;
        this._logger = _logger;
        this._uow = _uow;
        this._userInfoToken = _userInfoToken;
        this._userRepository = _userRepository;
        this._sendEmailRepository = _sendEmailRepository;
        this._userNotificationRepository = _userNotificationRepository;
    }

    /// <summary>
    /// Updates the specified <see cref="UpdateNonConformanceResponseCommand"/> in the database and returns the updated NonConformance response.
    /// If the responsible person is changed, an email and a notification are sent to the new responsible person.
    /// </summary>
    /// <param name="request">The request containing the updated NonConformance response details.</param>
    /// <param name="cancellationToken">A cancellation token.</param>
    /// <returns>A <see cref="ServiceResponse{NonConformanceResponseDto}"/> containing the updated NonConformance response.</returns>
    public async Task<ServiceResponse<NonConformanceResponseDto>> Handle(UpdateNonConformanceResponseCommand request, CancellationToken cancellationToken)
    {
        try
        {
            var existEntity = await _nonConformanceResponseRepository.FindAsync(request.Id);
            if (existEntity == null)
            {
                return ServiceResponse<NonConformanceResponseDto>.Return404("NonConformance not found");
            }
            // Nullable comparison: e.g. stored A and requested B, or stored null and requested B,
            // both trigger the notification; the same id skips this block entirely.
            if (request.ResponsiblePersonId != existEntity.ResponsiblePersonId)
            {
                // The caller and the new responsible person are fetched in one query; if both ids
                // are the same user, the single row serves both lookups.
                var userIds = new Guid?[] { _userInfoToken.Id, request.ResponsiblePersonId };
                var users = await _userRepository.All
                    .Where(u => userIds.Contains(u.Id))
                    .ToListAsync();

                var currentUser = users.FirstOrDefault(u => u.Id == _userInfoToken.Id);
                var newResponsiblePerson = users.FirstOrDefault(u => u.Id == request.ResponsiblePersonId);
                // The inner try keeps notification problems from blocking the update: an exception
                // here is logged and execution continues to the mapping and save.
                try
                {
                    if (newResponsiblePerson != null)
                    {
                        string subject = "Non-Conformance Response Assignment Notification";
                        string notificationTitle = "Non-Conformance Response Assignment";
                        // The title is HTML-encoded because the body is HTML; characters like <
                        // and & then show as text instead of markup.
                        string body = "You have been assigned as the responsible person for a Non-Conformance Response : <b>" + System.Net.WebUtility.HtmlEncode(request.Title) + "</b>.  Please log in to the system to review the details, provide your response, and complete the required actions before the due date.";
                        _sendEmailRepository.AddAsignmentEmails(new()
                        {
                            Email = newResponsiblePerson.Email,
                            FromName = currentUser.FirstName + " " + currentUser.LastName,
                            ToName = newResponsiblePerson.FirstName + " " + newResponsiblePerson.LastName,
                            CreatedBy = currentUser.Id,
                            CreatedDate = DateTime.UtcNow
                        }, body, subject, notificationTitle);

                        // The notification carries the response's own Id and is addressed to the
                        // new person; Value is present here because a user matched that id.
                        var notification = new UserNotificationDto()
                        {
                            Id = existEntity.Id,
                            UserId = request.ResponsiblePersonId.Value,
                            NotificationsType = NotificationsType.AssignedNonConformanceResponse,
                            Title = request.Title
                        };
                        _userNotificationRepository.AddAssigmentNotifcation(notification);
                    }
                }
                catch (Exception emailEx)
                {
                    _logger.LogError(emailEx, "email does not sent");
                }
            }
            // This Map overload writes onto existEntity in place, so the tracked entity is updated
            // rather than replaced. It runs after the comparison above, so the old
            // ResponsiblePersonId was still readable there.
            _mapper.Map<UpdateNonConformanceResponseCommand, NonConformanceResponse>(request, existEntity);
            _nonConformanceResponseRepository.Update(existEntity);

            var result = await _uow.SaveAsync(cancellationToken);
            // Only a negative count is treated as failure; zero changed rows still returns 200
            // with the current entity.
            if (result < 0)
            {
                return ServiceResponse<NonConformanceResponseDto>.Return500();
            }
            return ServiceResponse<NonConformanceResponseDto>.ReturnResultWith200(_mapper.Map<NonConformanceResponseDto>(existEntity));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while updating NonConformanceResponse");
            return ServiceResponse<NonConformanceResponseDto>.Return500("Error while updating NonConformanceResponse");
        }
    }
}

public class UpdateNonConformanceResponseCommandValidator : AbstractValidator<UpdateNonConformanceResponseCommand>
{
    public UpdateNonConformanceResponseCommandValidator()
    {
        RuleFor(c => c.Id).Must(NotGuidEmpty).WithMessage("Id is required");
    }
    bool NotGuidEmpty(Guid p)
    {
        return p != Guid.Empty;
    }
}
