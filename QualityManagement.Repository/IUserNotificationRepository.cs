using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;
using QualityManagement.Data.Dto;

namespace QualityManagement.Repository
{
    /// <summary>
    /// Adds users' notifications (the caller's unit of work saves them) and tells connected users
    /// through UserHub.
    /// </summary>
    public interface IUserNotificationRepository : IGenericRepository<UserNotification>
    {
        void AddAssigmentNotifcation(UserNotificationDto userNotificationDto);
        void AddUserNotificationByAudit(NotificationAuditDto notificationAuditDto);
        void AddUserAsignedNewCourseNotification(Guid courseId, Guid userId, string courseTitle);
        /// <summary>
        /// Takes user ids directly and returns nothing to await, while
        /// CreateRolesCategoryNotifiction below takes role ids, is awaited and returns a list of
        /// User.
        /// </summary>
        void CreateUsersCategoryNotifiction(List<Guid> userIds, Guid categoryId, string sharedByUserName, string categoryName);
        Task<List<User>> CreateRolesCategoryNotifiction(List<Guid> roleIds, Guid categoryId, string sharedByUserName, string categoryName);
        Task MarkAsReadByDocumentId(Guid documentId);
        /// <summary>
        /// NotifiedUsersPermission and SendNotification both take only a list of user ids and
        /// return a Task that callers await.
        /// </summary>
        Task NotifiedUsersPermission(List<Guid> userIds);
        Task SendNotification(List<Guid> userIds);
    }
}
