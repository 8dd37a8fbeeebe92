/*
 * Creates a complaint and assigns it to a user. It refuses a title already in use, maps the
 * request to a Complaint with a fresh Id and a generated complaint number, and builds a
 * ComplaintLog entry marked as a new record from that complaint. Both entities are staged, and
 * then, if the assignee exists, an assignment email and an in-app notification are requested. The
 * staged entities are written by one SaveAsync call at the end. Failures in the notification step
 * are only logged, while any other exception turns the whole request into a 500.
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
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class AddComplaintCommandHandler : IRequestHandler<AddComplaintCommand,ServiceResponse<ComplaintDto> >
    {
        IComplaintRepository _complaintRepository;
        IComplaintLogRepository _complaintLogRepository;
        UserInfoToken _userInfoToken;
        IMapper _mapper;
        IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<AddComplaintCommandHandler> _logger;
        IUserRepository _userRepository;
     
        ISendEmailRepository _sendEmailRepository;
        IUserNotificationRepository _userNotificationRepository;
        public AddComplaintCommandHandler(IComplaintRepository _complaintRepository,
            IComplaintLogRepository _complaintLogRepository,
            UserInfoToken _userInfoToken,
            IMapper _mapper, IUnitOfWork<QMSDbContext> _uow,
            ILogger<AddComplaintCommandHandler> _logger,
            IUserRepository _userRepository,
          
            ISendEmailRepository _sendEmailRepository,
            IUserNotificationRepository _userNotificationRepository
            )
        {
            this._complaintRepository = _complaintRepository;
            this._complaintLogRepository = _complaintLogRepository;
            this._userInfoToken = _userInfoToken;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
            this._userRepository = _userRepository;
           
            this._sendEmailRepository = _sendEmailRepository;
            this._userNotificationRepository = _userNotificationRepository;
        }
        /// <summary>
        /// Steps run in this order: duplicate check, mapping, numbering, logging, staging,
        /// notifying, saving. A failure before the save leaves nothing written through the unit of
        /// work.
        /// </summary>
        public async Task<ServiceResponse<ComplaintDto>> Handle(AddComplaintCommand request, CancellationToken cancellationToken)
        {
            try
            {


                // Both sides are lowercased, so the title match ignores case. For example, an
                // existing "Late Delivery" blocks a new "late delivery" with a 409.
                if (await _complaintRepository.All.Where(c => c.Title.ToLower() == request.Title.ToLower()).FirstOrDefaultAsync() != null)
                {
                    return ServiceResponse<ComplaintDto>.Return409("Complaint title already exist");
                }

                var complaint = _mapper.Map<Complaint>(request);

                // The Id is assigned here rather than by the store, so the notification below can
                // carry it before anything is saved.
                complaint.Id = Guid.NewGuid();
                // The number is generated before the log is mapped from the complaint, so it is
                // already set on the complaint when that mapping runs.
                var complaintNo = await _complaintRepository.GenerateCompalintNumberAsync();

                complaint.ComplaintNo = complaintNo;

                var complaintLog = _mapper.Map<ComplaintLog>(complaint);
                // The log gets its own Id, independent of the complaint's Id.
                complaintLog.Id = Guid.NewGuid();
                
                // The log's ComplaintDate is overwritten with the current UTC time instead of
                // keeping the date from the request.
                complaintLog.ComplaintDate = DateTime.UtcNow;
                complaintLog.CreatedDate = DateTime.UtcNow;
                complaintLog.CreatedBy = _userInfoToken.Id;
                complaintLog.LogStatus = LogStatus.NewRecord;
               
                // These calls only stage the two entities; they are written by the SaveAsync call
                // further down.
                _complaintRepository.Add(complaint);
                _complaintLogRepository.Add(complaintLog);

                // This inner try keeps messaging failures from blocking the complaint: an
                // exception here is logged and the save still runs.
                try
                {
                    // The array is typed Guid? because the entity's AssignedToId is nullable. Both
                    // users are fetched in one query; if the creator is also the assignee, the
                    // list holds a single user that serves both roles.
                    var userIds = new Guid?[] { _userInfoToken.Id, complaint.AssignedToId };

                    var users = await _userRepository.All
                .Where(u => userIds.Contains(u.Id))
                .ToListAsync();

                    // Extract both users
                    User fromUser = users.FirstOrDefault(u => u.Id == _userInfoToken.Id);
                    User toUser = users.FirstOrDefault(u => u.Id == complaint.AssignedToId);

                    if (toUser != null)
                    {
                        string subject = "Complaint Assignment Notification";
                        string fromName = "Complaint Assignment";
                        // The title is HTML-encoded because the body is HTML and places the title
                        // inside a bold tag.
                        string body = $"You have been assigned a new complaint  <b>{WebUtility.HtmlEncode(complaint.Title)}</b>. Please log in to the system to review the complaint details, take the necessary actions, and update the status accordingly.";
                        // The sender name is built from the current user's first and last names,
                        // and CreatedBy is set to that user's Id.
                        _sendEmailRepository.AddAsignmentEmails(new Data.SendEmail() { Email = toUser.Email , FromName = fromUser.FirstName + " " + fromUser.LastName, ToName = toUser.FirstName + " " + toUser.LastName, CreatedBy = fromUser.Id, CreatedDate = DateTime.UtcNow }, body, subject, fromName );
                        // The notification reuses the complaint's Id, and AssignedToId.Value is
                        // safe here because toUser was found by that Id.
                        var notification = new UserNotificationDto()
                        {
                            Id = complaint.Id,
                            UserId = complaint.AssignedToId.Value,
                            NotificationsType = NotificationsType.AzoneAssignComplient,
                            Title = complaint.Title
                        };
                        _userNotificationRepository.AddAssigmentNotifcation(notification);
                    }
                    
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "email does not sent");

                }


                // Only a negative count is treated as failure, so a save that reports zero rows
                // still returns 201.
                if ((await _uow.SaveAsync(cancellationToken)) < 0)
                {

                    return ServiceResponse<ComplaintDto>.Return500();
                }


                // The response is 201 with a DTO mapped from the entity that was just staged and
                // saved.
                return ServiceResponse<ComplaintDto>.ReturnResultWith201(_mapper.Map<ComplaintDto>(complaint));

            }
            catch (Exception ex)
            {
                // This outer catch covers the duplicate check, number generation, mapping and the
                // save itself.
                _logger.LogError(ex, "Error while saving Complaint");
                return ServiceResponse<ComplaintDto>.Return500("Error while saving Complaint");
            }
        }
    }
}
