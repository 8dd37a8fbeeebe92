namespace QualityManagement.Data
{
    public class Reminder
    {
        public Guid Id { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public Guid? DocumentId { get; set; }
        public Frequency? Frequency { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DayOfWeek? DayOfWeek { get; set; }
        public bool IsRepeated { get; set; }
        public bool IsEmailNotification { get; set; }
        public Guid CreatedBy { get; set; }
        public bool IsDeleted { get; set; }
        public List<ReminderUser> ReminderUsers { get; set; } = new();
        public List<DailyReminder> DailyReminders { get; set; } = new();
        public List<QuarterlyReminder> QuarterlyReminders { get; set; } = new();
        public List<HalfYearlyReminder> HalfYearlyReminders { get; set; } = new();
    }

    /// <summary>A user whom the reminder notifies.</summary>
    public class ReminderUser
    {
        public Guid Id { get; set; }
        public Guid ReminderId { get; set; }
        public Guid UserId { get; set; }
        public User User { get; set; }
    }

    /// <summary>A day of the week on which a daily reminder fires.</summary>
    public class DailyReminder
    {
        public Guid Id { get; set; }
        public Guid ReminderId { get; set; }
        public DayOfWeek DayOfWeek { get; set; }
    }

    /// <summary>A day of the year (month and day) on which a quarterly reminder fires.</summary>
    public class QuarterlyReminder
    {
        public Guid Id { get; set; }
        public Guid ReminderId { get; set; }
        public int Month { get; set; }
        public int Day { get; set; }
    }

    /// <summary>A day of the year (month and day) on which a half-yearly reminder fires.</summary>
    public class HalfYearlyReminder
    {
        public Guid Id { get; set; }
        public Guid ReminderId { get; set; }
        public int Month { get; set; }
        public int Day { get; set; }
    }
}
