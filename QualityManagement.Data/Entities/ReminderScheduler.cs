namespace QualityManagement.Data
{
    /// <summary>A fired reminder: the notification that one user gets, unread until they read it.</summary>
    public class ReminderScheduler
    {
        public Guid Id { get; set; }
        public Guid ReminderId { get; set; }
        public Reminder Reminder { get; set; }
        public Guid UserId { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public bool IsRead { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
