namespace QualityManagement.Data.Entities
{
    public enum AUDIT_STATUS
    {
        NOT_STARTED,
        IN_PROGRESS,
        Created,
        InProgress,
        Submitted,
        AuditToBeReviewed,
        ReviewRejected,
        Rework,
        ReAuditRequired,
        Completed
    }

    /// <summary>
    /// An audit made from a template by an auditor; its number is AUD-[year]-[0000]; deleted ones
    /// are kept with IsDeleted set.
    /// </summary>
    public class Audit
    {
        public Guid Id { get; set; }
        public string AuditNumber { get; set; }
        public string? Title { get; set; }
        public Guid AuditTemplateId { get; set; }
        public Guid AuditorId { get; set; }
        public User Auditor { get; set; }
        public AUDIT_STATUS Status { get; set; }
        public decimal TotalScore { get; set; }
        public decimal EffectiveScore { get; set; }
        public DateTime CreatedDate { get; set; } = DateTime.UtcNow;
        public bool IsDeleted { get; set; }
        public List<NonConformance> NonConformances { get; set; } = new();
        public List<CapaRequest> CapaRequests { get; set; } = new();
    }
}
