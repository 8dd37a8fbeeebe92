/*
 * Stores in-app notifications and pushes live signals over SignalR. The Add and Create methods
 * turn each event into a message and go through Notify, which adds one UserNotification row per
 * recipient with a UTC timestamp. SendNotification and NotifiedUsersPermission work separately:
 * they look up each user's connection in the connection map and call the hub client on it, so
 * users who are not connected are skipped. MarkAsReadByDocumentId acts only for the caller held in
 * UserInfoToken.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;

namespace QualityManagement.Repository
{
    public class UserNotificationRepository : GenericRepository<UserNotification, QMSDbContext>, IUserNotificationRepository
    {
        /// <summary>
        /// Typed hub context, used to call IHubClient methods on a single connection from outside
        /// the hub.
        /// </summary>
        private readonly IHubContext<UserHub, IHubClient> _hubContext;
        /// <summary>
        /// Maps user ids to their live connections, as UserHub.Join records them.
        /// </summary>
        private readonly IConnectionMappingRepository _connectionMappingRepository;
        /// <summary>
        /// Carries the current caller's id, which limits MarkAsReadByDocumentId to that caller's
        /// rows.
        /// </summary>
        private readonly UserInfoToken _userInfoToken;

        public UserNotificationRepository(IUnitOfWork<QMSDbContext> uow, IHubContext<UserHub, IHubClient> hubContext,
            IConnectionMappingRepository connectionMappingRepository, UserInfoToken userInfoToken) : base(uow)
        {
            _hubContext = hubContext;
            _connectionMappingRepository = connectionMappingRepository;
            _userInfoToken = userInfoToken;
        }

        public void AddAssigmentNotifcation(UserNotificationDto userNotificationDto)
        {
            // The DTO's Id becomes the ReferenceId, which links the notification to what was
            // assigned.
            Notify(userNotificationDto.UserId, userNotificationDto.Id, userNotificationDto.NotificationsType,
                $"You have been assigned \"{userNotificationDto.Title}\".");
        }

        public void AddUserNotificationByAudit(NotificationAuditDto notificationAuditDto)
        {
            Notify(notificationAuditDto.UserId, notificationAuditDto.AuditId, notificationAuditDto.NotificationsType, notificationAuditDto.Message);
        }

        public void AddUserAsignedNewCourseNotification(Guid courseId, Guid userId, string courseTitle)
        {
            Notify(userId, courseId, NotificationsType.CourseAssignment, $"You have been assigned the course \"{courseTitle}\".");
        }

        public void CreateUsersCategoryNotifiction(List<Guid> userIds, Guid categoryId, string sharedByUserName, string categoryName)
        {
            // Adds one row per id: an empty list adds nothing, and a repeated id adds a row for
            // each occurrence.
            foreach (var userId in userIds)
            {
                Notify(userId, categoryId, NotificationsType.SharedFolder, $"{sharedByUserName} shared the folder \"{categoryName}\" with you.");
            }
        }

        /// <summary>Notifies the users who have one of the roles, and returns them.</summary>
        public async Task<List<User>> CreateRolesCategoryNotifiction(List<Guid> roleIds, Guid categoryId, string sharedByUserName, string categoryName)
        {
            // The Any subquery keeps each matching user once, even a user who holds several of the
            // listed roles.
            var users = await Context.Users
                .Where(u => Context.UserRoles.Any(r => r.UserId == u.Id && roleIds.Contains(r.RoleId)))
                .ToListAsync();
            CreateUsersCategoryNotifiction(users.Select(u => u.Id).ToList(), categoryId, sharedByUserName, categoryName);
            return users;
        }

        /// <summary>The current user has seen the document: its notifications to them are read.</summary>
        public async Task MarkAsReadByDocumentId(Guid documentId)
        {
            // ExecuteUpdateAsync runs a single UPDATE in the database at once, outside the change
            // tracker. It does not wait for the unit of work, and tracked entities are not
            // refreshed.
            await All.Where(c => c.UserId == _userInfoToken.Id && c.ReferenceId == documentId && !c.IsRead)
                .ExecuteUpdateAsync(s => s.SetProperty(c => c.IsRead, true));
        }

        /// <summary>Tells the connected users that their permissions changed.</summary>
        public async Task NotifiedUsersPermission(List<Guid> userIds)
        {
            foreach (var userId in userIds)
            {
                // The list is not de-duplicated here, so a repeated id is signalled more than
                // once.
                var user = _connectionMappingRepository.GetUserInfoById(userId);
                if (user != null)
                    await _hubContext.Clients.Client(user.ConnectionId).UpdateUserPermission(userId);
            }
        }

        /// <summary>Tells the connected users that they have new notifications.</summary>
        public async Task SendNotification(List<Guid> userIds)
        {
            // Distinct sends each user one signal, however many notifications were just made for
            // them.
            foreach (var userId in userIds.Distinct())
            {
                var user = _connectionMappingRepository.GetUserInfoById(userId);
                if (user != null)
                    await _hubContext.Clients.Client(user.ConnectionId).SendNotification(userId);
            }
        }

        private void Notify(Guid userId, Guid referenceId, NotificationsType notificationsType, string message)
        {
            Add(new UserNotification
            {
                UserId = userId,
                ReferenceId = referenceId,
                NotificationsType = notificationsType,
                Message = message,
                CreatedDate = DateTime.UtcNow
            });
        }
    }
}
