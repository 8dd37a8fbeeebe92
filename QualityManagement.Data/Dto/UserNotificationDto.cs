namespace QualityManagement.Data.Dto
{
    /// <summary>A notification for a user; Id is the id of the item it is about.</summary>
    public class UserNotificationDto
    {
        public Guid Id { get; set; }
        public Guid UserId { get; set; }
        public string Title { get; set; }
        public NotificationsType NotificationsType { get; set; }
    }
}
