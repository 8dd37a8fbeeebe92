/*
 * A reminder as callers send and read it: subject, message, optional document, start and end,
 * repeat and email flags, the users it goes to, and per-schedule lists of weekdays or
 * month-and-day dates.
 */
namespace QualityManagement.Data.Dto
{
    public class ReminderDto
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
        /// <summary>
        /// These four lists start empty, so a reminder built without them holds no entries rather
        /// than null.
        /// </summary>
        public List<ReminderUserDto> ReminderUsers { get; set; } = new();
        public List<DailyReminderDto> DailyReminders { get; set; } = new();
        public List<QuarterlyReminderDto> QuarterlyReminders { get; set; } = new();
        public List<HalfYearlyReminderDto> HalfYearlyReminders { get; set; } = new();
    }

    public class ReminderUserDto
    {
        public Guid ReminderId { get; set; }
        public Guid UserId { get; set; }
    }

    public class DailyReminderDto
    {
        public DayOfWeek DayOfWeek { get; set; }
    }

    public class QuarterlyReminderDto
    {
        /// <summary>
        /// Month and Day are plain ints with no range check here.
        /// </summary>
        public int Month { get; set; }
        public int Day { get; set; }
    }

    public class HalfYearlyReminderDto
    {
        public int Month { get; set; }
        public int Day { get; set; }
    }
}
