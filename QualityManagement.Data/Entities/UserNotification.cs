namespace QualityManagement.Data
{
    /// <summary>A notification shown to a user; ReferenceId is the item it is about (a complaint, a risk, a course, a folder, a document...).</summary>
    public class UserNotification
    {
        public Guid Id { get; set; }
        public Guid UserId { get; set; }
        public Guid? ReferenceId { get; set; }
        public NotificationsType NotificationsType { get; set; }
        public string Message { get; set; }
        public bool IsRead { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
