namespace QualityManagement.Data.Dto
{
    /// <summary>A reminder as one entry of a month's calendar.</summary>
    public class CalenderReminderDto
    {
        public Guid RemiderId { get; set; }
        public string Title { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }
}
