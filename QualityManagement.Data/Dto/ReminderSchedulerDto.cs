/*
 * One delivered reminder message: its reminder, subject and text, when it was created, and whether
 * it was read.
 */
namespace QualityManagement.Data.Dto
{
    public class ReminderSchedulerDto
    {
        public Guid Id { get; set; }
        public Guid ReminderId { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public bool IsRead { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
