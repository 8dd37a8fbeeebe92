namespace QualityManagement.Data.Model
{
    /// <summary>A reviewer to be reminded of a submitted audit that awaits the review.</summary>
    public class AuditReviewNotification
    {
        public Guid AuditId { get; set; }
        public string AuditNumber { get; set; }
        public string? Title { get; set; }
        public Guid ReviewerId { get; set; }
        public string ReviewerName { get; set; }
        public string ReviewerEmail { get; set; }
    }
}
