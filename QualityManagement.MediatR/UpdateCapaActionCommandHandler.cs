/*
 * Updates a stored CAPA action and, when its assignee changes, queues an assignment e-mail through
 * the default SMTP setting. Handle loads the action by Id, remembers the old assignee, maps the
 * request onto the entity and marks it updated. It then fetches the SMTP setting and both users
 * before the e-mail step. That step sits in its own try block, so a failure there is only logged
 * and the save still runs. After SaveAsync the loaded users are attached so the returned DTO
 * carries their details, and any other exception becomes a 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class UpdateCapaActionCommandHandler(ICapaActionRepository _capaActionRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<UpdateCapaActionCommandHandler> _logger, IUserRepository _userRepository, UserInfoToken _userInfoToken, IEmailSMTPSettingRepository _emailSMTPSettingRepository, ISendEmailRepository _sendEmailRepository) : IRequestHandler<UpdateCapaActionCommand, ServiceResponse<CapaActionDto>>
{
    private readonly ICapaActionRepository capaActionRepository = _capaActionRepository;
    private readonly IMapper mapper = _mapper;
    private readonly IUnitOfWork<QMSDbContext> uow = _uow;
    private readonly ILogger<UpdateCapaActionCommandHandler> logger = _logger;
    private readonly IUserRepository userRepository = _userRepository;
    private readonly UserInfoToken userInfoToken = _userInfoToken;
    private readonly IEmailSMTPSettingRepository emailSMTPSettingRepository = _emailSMTPSettingRepository;
    private readonly ISendEmailRepository sendEmailRepository = _sendEmailRepository;

    public async Task<ServiceResponse<CapaActionDto>> Handle(UpdateCapaActionCommand request, CancellationToken cancellationToken)
    {
        try
        {
            var entity = await capaActionRepository.All.Where(c => c.Id == request.Id).FirstOrDefaultAsync();
            if (entity == null)
            {
                return ServiceResponse<CapaActionDto>.Return404("capa action not found");
            }
            // Captured before mapping, since the mapping overwrites AssignToId and the old value
            // is needed to detect a reassignment.
            var previousAssignToId = entity.AssignToId;
            mapper.Map(request, entity);
            // Only the Completed status stamps CompletedDate, in UTC; other statuses do not touch
            // it here.
            if (request.Status == CapaActionStatus.Completed)
            {
                entity.CompletedDate = DateTime.UtcNow;
            }
            capaActionRepository.Update(entity);

            var defaultSmtp = await emailSMTPSettingRepository.FindBy(c => c.IsDefault).FirstOrDefaultAsync();
            // One query loads both the acting user and the assignee. entity.AssignToId is read
            // after mapping, so it is the new assignee, and a null entry simply matches no user.
            var userIds = new Guid?[] { userInfoToken.Id, entity.AssignToId };

            var userData = await userRepository.All.Where(u => userIds.Contains(u.Id)).ToListAsync();
            var currentUserData = userData.FirstOrDefault(u => u.Id == userInfoToken.Id);
            var assignedUser = userData.FirstOrDefault(u => u.Id == request.AssignToId);
            try
            {
                if (defaultSmtp != null && assignedUser != null)
                {
                    // Mails only on a change: old A with request A sends nothing, while old null
                    // or A with request B sends to B.
                    if (previousAssignToId != request.AssignToId)
                    {
                        string mailBody = "You have been assigned a new Corrective and Preventive Action (CAPA).";
                        string title = "Corrective and Preventive Action (CAPA)Assignment";
                        string subject = "CAPA Action Assignment Notification";

                        sendEmailRepository.AddAsignmentEmails(new()
                        {
                            Email = assignedUser.Email,
                            FromEmail = defaultSmtp.FromEmail,
                            FromName = currentUserData.FirstName + " " + currentUserData.LastName,
                            ToName = assignedUser.FirstName + " " + assignedUser.LastName,
                            CreatedBy = currentUserData.Id,
                            CreatedDate = DateTime.UtcNow

                        }, mailBody, subject, title);
                    }
                }
            }
            catch (Exception emailEx)
            {
                logger.LogError(emailEx, $"email does not sent");
            }

            // Saving comes after the e-mail step, so a failed send does not block the update; zero
            // or fewer affected rows is reported as a 500.
            var result = await uow.SaveAsync();
            if (result <= 0)
            {
                return ServiceResponse<CapaActionDto>.Return500("error while updating capa Action");
            }
            // Navigation properties are set from the users already loaded, so the DTO mapping
            // needs no further query.
            if (currentUserData != null)
            {
                entity.CreatedByUser = currentUserData;
            }
            if (assignedUser != null)
            {
                entity.AssignTo = assignedUser;
            }
            return ServiceResponse<CapaActionDto>.ReturnResultWith200(mapper.Map<CapaActionDto>(entity));

        }
        catch (Exception ex)
        {
            logger.LogError(ex, "error while updating capa Action");
            return ServiceResponse<CapaActionDto>.Return500("error while updating capa Action");
        }
    }
}
