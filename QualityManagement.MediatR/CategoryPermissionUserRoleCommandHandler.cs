/*
 * Shares one or more categories with roles and/or users. For each category it builds permission
 * rows and matching audit-trail rows, creates in-app notifications and queues shared-folder
 * emails, then persists everything with one unit-of-work save. The role branch runs before the
 * user branch, because user emails and permission notices skip users already returned by the role
 * branch. Only when the save result is above -1 does it broadcast a SignalR folder-change message
 * per category and send notifications to the collected user ids; errors in that step are logged
 * and do not change the result.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Repository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Data.Entities;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;
using QualityManagement.Helper;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// MediatR handler for CategoryPermissionUserRoleCommand; returns true when the save succeeds
    /// and false otherwise.
    /// </summary>
    public class CategoryPermissionUserRoleCommandHandler : IRequestHandler<CategoryPermissionUserRoleCommand, bool>
    {
        private readonly ICategoryRolePermissionRepository _repository;
        private readonly IUnitOfWork<QMSDbContext> _unitOfWork;
        private readonly IUserNotificationRepository _userNotificationRepository;
        private readonly IDocumentAuditTrailRepository _documentAuditTrailRepository;
        /// <summary>
        /// Identity of the caller, used as CreatedBy on every row and email and to exclude the
        /// caller from the SignalR broadcast.
        /// </summary>
        private readonly UserInfoToken _currentUserInfo;
        private readonly ICategoryUserPermissionRepository _categoryUserPermissionRepository;
        private readonly IUserRepository _userRepository;
        private readonly ICategoryRepository _categoryRepository;
        private readonly ISendEmailRepository _sendEmailRepository;
        private readonly IHubContext<UserHub, IHubClient> _hubContext;
        private readonly ILogger<CategoryPermissionUserRoleCommandHandler> _logger;
        private readonly IConnectionMappingRepository _connectionMappingService;


        public CategoryPermissionUserRoleCommandHandler(ICategoryRolePermissionRepository categoryRolePermissionRepository, IUnitOfWork<QMSDbContext> uow, IUserNotificationRepository userNotificationRepository, IDocumentAuditTrailRepository documentAuditTrailRepository, UserInfoToken userInfo, ICategoryUserPermissionRepository categoryUserPermissionRepository, IUserRepository userRepository, ICategoryRepository categoryRepository, ISendEmailRepository sendEmailRepository, IHubContext<UserHub, IHubClient> hubContext, ILogger<CategoryPermissionUserRoleCommandHandler> _logger, IConnectionMappingRepository connectionMappingRepository)
        {
            _repository = categoryRolePermissionRepository;
            _unitOfWork = uow;
            _userNotificationRepository = userNotificationRepository;
            _documentAuditTrailRepository = documentAuditTrailRepository;
            _currentUserInfo = userInfo;
            _categoryUserPermissionRepository = categoryUserPermissionRepository;
            _userRepository = userRepository;
            _categoryRepository = categoryRepository;
            _sendEmailRepository = sendEmailRepository;
            _hubContext = hubContext;
            this._logger = _logger;
            _connectionMappingService = connectionMappingRepository;
        }

        /// <summary>
        /// Any malformed id in Categories, Roles or Users makes Guid.Parse throw a FormatException
        /// before anything is saved, since all parsing happens ahead of SaveAsync.
        /// </summary>
        public async Task<bool> Handle(CategoryPermissionUserRoleCommand request, CancellationToken cancellationToken)
        {
            var lstDocumentAuditTrail = new List<QualityManagement.Data.Entities.DocumentAuditTrail>();
            List<Guid> userIds = new List<Guid>();
            // The caller's user record supplies the sender's name and email for notifications and
            // emails.
            var currentUserInfo = _userRepository.Find(_currentUserInfo.Id);
            // The names are joined without a separator, so "Ann" and "Lee" give "AnnLee"; this
            // form goes into notification text, while the email FromName below inserts a space.
            string sharedByUserName = currentUserInfo.FirstName + currentUserInfo.LastName;
            Category categoryInfo;
            List<User> users;


            // The role branch runs only when Roles is non-null and has at least one entry.
            if (request.Roles != null && request.Roles.Count() > 0)
            {

                var lstCategoryRolePermission = new List<CategoryRolePermission>();
                // Rows are built for the cross product of categories and roles: 2 categories and 3
                // roles give 6 permission rows and 6 audit rows.
                foreach (var categoryId in request.Categories)
                {
                    foreach (var roleId in request.Roles)
                    {
                        // When IsTimeBound is set, EndDate.Value is read, so a time-bound request
                        // must carry an EndDate; the value is moved to the last second of that
                        // day, so midnight becomes 23:59:59 of the same day. Otherwise EndDate is
                        // copied unchanged.
                        lstCategoryRolePermission.Add(new CategoryRolePermission
                        {
                            CategoryId = Guid.Parse(categoryId),
                            RoleId = Guid.Parse(roleId),
                            StartDate = request.StartDate,
                            EndDate = !request.IsTimeBound ? request.EndDate : request.EndDate.Value.AddDays(1).AddSeconds(-1),
                            IsTimeBound = request.IsTimeBound,
                            IsAllowDownload = request.IsAllowDownload,
                            CreatedBy = _currentUserInfo.Id,
                            CreatedDate = DateTime.UtcNow
                        });

                        // Each category–role pair also gets a SharedFolder audit entry that
                        // records the role it was assigned to.
                        lstDocumentAuditTrail.Add(new DocumentAuditTrail
                        {
                            CategoryId = Guid.Parse(categoryId),
                            CreatedBy = _currentUserInfo.Id,
                            CreatedDate = DateTime.UtcNow,
                            OperationName = DocumentOperation.SharedFolder,
                            AssignToRoleId = Guid.Parse(roleId)
                        });
                    }

                    var roles = request.Roles.Select(x => Guid.Parse(x)).ToList();
                    // The category is loaded once per category to get its Name for notification
                    // and email text.
                    categoryInfo = await _categoryRepository.FindAsync(Guid.Parse(categoryId));
                    // The returned user records feed both the emails below and userIds, which
                    // later drives the final notification push and the user-branch email filter.
                    var userList = await _userNotificationRepository.CreateRolesCategoryNotifiction(roles, categoryInfo.Id, sharedByUserName, categoryInfo.Name);
                    userIds.AddRange(userList.Select(d => d.Id));

                    /// Send user emails
                    if (request.IsAllowEmailNotification && userList.Count() > 0)
                    {
                        foreach (var item in userList)
                        {
                            SendEmail sendEmail = new SendEmail()
                            {
                                Email = item.Email,
                                FromEmail = currentUserInfo.Email,
                                FromName = currentUserInfo.FirstName + " " + currentUserInfo.LastName,
                                ToName = item.FirstName + " " + item.LastName,
                                CreatedBy = _currentUserInfo.Id,
                                CreatedDate = DateTime.UtcNow
                            };
                            _sendEmailRepository.AddSharedFolderEmails(sendEmail, categoryInfo.Name);
                        }
                    }
                }
                // Rows are only staged here; nothing is written until SaveAsync.
                _repository.AddRange(lstCategoryRolePermission);

            }
            // The user branch runs only when Users is non-null and non-empty, independently of
            // whether roles were given.
            if (request.Users != null && request.Users.Count() > 0)
            {
                var lstCategoryUserPermission = new List<CategoryUserPermission>();
                // The snapshot is taken before the loop, so ids appended to userIds inside the
                // loop do not widen this filter; it holds only ids returned by the role branch.
                var roleUserIds = userIds.ToList();
                foreach (var categoryId in request.Categories)
                {
                    foreach (var userId in request.Users)
                    {
                        lstCategoryUserPermission.Add(new CategoryUserPermission
                        {
                            CategoryId = Guid.Parse(categoryId),
                            UserId = Guid.Parse(userId),
                            StartDate = request.StartDate,
                            EndDate = !request.IsTimeBound ? request.EndDate : request.EndDate.Value.AddDays(1).AddSeconds(-1),
                            IsTimeBound = request.IsTimeBound,
                            IsAllowDownload = request.IsAllowDownload,
                            CreatedBy = _currentUserInfo.Id,
                            CreatedDate = DateTime.UtcNow
                        });

                        lstDocumentAuditTrail.Add(new DocumentAuditTrail
                        {
                            CategoryId = Guid.Parse(categoryId),
                            CreatedBy = _currentUserInfo.Id,
                            CreatedDate = DateTime.UtcNow,
                            OperationName = DocumentOperation.SharedFolder,
                            AssignToUserId = Guid.Parse(userId)
                        });
                    };

                    // Keeps only requested users not already returned by the role branch. For
                    // example, with Users {A, B} where B came back from a role, only A gets an
                    // email and a permission notice.
                    var filterUsers = request.Users.Where(c => !roleUserIds.Contains(Guid.Parse(c))).ToList();
                    categoryInfo = await _categoryRepository.FindAsync(Guid.Parse(categoryId));
                    users = await _userRepository.GetUsersByIds(filterUsers.Select(c => Guid.Parse(c)).ToList());
                    // The guard checks the filtered id list, but the loop runs over the user
                    // records loaded for those ids.
                    if (request.IsAllowEmailNotification && filterUsers.Count() > 0)
                    {

                        foreach (var item in users)
                        {
                            SendEmail sendEmail = new SendEmail()
                            {
                                Email = item.Email,
                                FromEmail = currentUserInfo.Email,
                                FromName = currentUserInfo.FirstName + " " + currentUserInfo.LastName,
                                ToName = item.FirstName + " " + item.LastName,
                                CreatedBy = _currentUserInfo.Id,
                                CreatedDate = DateTime.UtcNow
                            };
                            _sendEmailRepository.AddSharedFolderEmails(sendEmail, categoryInfo.Name);
                        }
                    }

                    // The permission notice goes only to the filtered users, for the same reason
                    // as the emails.
                    if (users.Count() > 0)
                    {
                        await _userNotificationRepository.NotifiedUsersPermission(users.Select(c => c.Id).ToList());
                    }

                    // The in-app category notification is created for every requested user,
                    // including those already reached through a role.
                    var sharedUserIds = request.Users.Select(c => Guid.Parse(c)).ToList();
                    _userNotificationRepository.CreateUsersCategoryNotifiction(sharedUserIds, categoryInfo.Id, sharedByUserName, categoryInfo.Name);
                    // userIds can hold duplicates, because a user may come from both branches and
                    // is added once per category.
                    userIds.AddRange(sharedUserIds);
                }
                _categoryUserPermissionRepository.AddRange(lstCategoryUserPermission);
            }

            // The list is empty only when neither roles nor users were given.
            if (lstDocumentAuditTrail.Count() > 0)
            {
                _documentAuditTrailRepository.AddRange(lstDocumentAuditTrail);
            }
            // A single save commits the permission rows, audit rows and whatever the other
            // repositories staged during this request.
            var resPonse = await _unitOfWork.SaveAsync();

            // Any result above -1 counts as success, including 0 rows written.
            if (resPonse > -1)
            {
                try
                {
                    // When no other user is connected, the folder-change broadcast is skipped, but
                    // SendNotification below still runs.
                    var otherUsers = _connectionMappingService.GetAllUsersExceptThis(new SignlarUser { Id = _currentUserInfo.Id.ToString() });
                    if (otherUsers.Count() > 0)
                    {
                        // One folder-change message is sent for each shared category.
                        foreach (var categoryId in request.Categories)
                        {
                            // If the caller has a known connection, that connection is excluded so
                            // the sharer's own client is not told about its own change; otherwise
                            // every client receives the message.
                            var signlarUser = _connectionMappingService.GetUserInfoById(currentUserInfo.Id);
                            if (signlarUser != null)
                            {
                                await _hubContext.Clients
                                    .AllExcept(new List<string> { signlarUser.ConnectionId })
                                    .SendNotificationFolderChange(Guid.Parse(categoryId));
                            }
                            else
                            {
                                await _hubContext.Clients
                                 .All
                                 .SendNotificationFolderChange(Guid.Parse(categoryId));
                            }
                        }

                    }
                    // Sends notifications to every id collected from both branches.
                    await _userNotificationRepository.SendNotification(userIds);
                }
                catch (Exception ex)
                {
                    // Broadcast or notification errors are only logged, because the data is
                    // already committed, and the method still returns true.
                    _logger.LogError(ex, "Error in sending notification to all users.");
                }

                return true;
            }
            else
            {
                // A save result of -1 or below is reported as failure, with no broadcast or
                // notifications sent.
                return false;
            }

        }


    }



    /// <summary>
    /// MediatR request that carries a single category id and is answered with a ServiceResponse
    /// wrapping a bool.
    /// </summary>
    public class CheckShareUserByCategoryCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid CategoryId { get; set; }
    }
}
