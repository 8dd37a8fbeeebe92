namespace QualityManagement.Data.Resources
{
    /// <summary>A page of reminders or notifications, and what they are filtered by.</summary>
    public class ReminderResource
    {
        public int Skip { get; set; } = 0;
        public int PageSize { get; set; } = 10;
        public string? Subject { get; set; }
        public Frequency? Frequency { get; set; }
    }
}
