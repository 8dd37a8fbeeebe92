/*
 * Defines non-conformances, their severity and status enums, log copies and response types. A
 * non-conformance holds its responses in NonConformanceResponses. A NonConformanceLog keeps most
 * of the record's scalar fields, but not AuditResponseId or IsDeleted, and adds LogStatus,
 * CreatedBy and CreatedDate.
 */
namespace QualityManagement.Data.Entities
{
    public enum NonConformanceSeverity
    {
        Low,
        Medium,
        High,
        Critical
    }

    /// <summary>
    /// There are only three states: Open 0, InProgress 1 and Closed 2.
    /// </summary>
    public enum NonConformanceStatus
    {
        Open,
        InProgress,
        Closed
    }

    /// <summary>
    /// A non-conformance: reported by a user, raised by hand or by an audit (AuditId and
    /// AuditResponseId then set); deleted ones are kept with IsDeleted set.
    /// </summary>
    public class NonConformance
    {
        public Guid Id { get; set; }
        public string NCNumber { get; set; }
        public string? Title { get; set; }
        public string? Description { get; set; }
        public Guid ReportedById { get; set; }
        public User ReportedBy { get; set; }
        public Guid? DepartmentId { get; set; }
        public Department? Department { get; set; }
        public NonConformanceSeverity Severity { get; set; }
        public NonConformanceStatus Status { get; set; }
        public DateTime? ClosedDate { get; set; }
        public Guid? AuditId { get; set; }
        public Audit? Audit { get; set; }
        public Guid? AuditResponseId { get; set; }
        /// <summary>
        /// Defaults to the UTC time at which the object is constructed, so a new instance has a
        /// date even if none is assigned.
        /// </summary>
        public DateTime CreatedDate { get; set; } = DateTime.UtcNow;
        public bool IsDeleted { get; set; }
        public List<NonConformanceResponse> NonConformanceResponses { get; set; } = new();
    }

    /// <summary>A copy of a non-conformance as it stood after a change.</summary>
    public class NonConformanceLog
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Refers to the logged non-conformance, so one record can have many log rows.
        /// </summary>
        public Guid NonConformanceId { get; set; }
        public string NCNumber { get; set; }
        public string? Title { get; set; }
        public string? Description { get; set; }
        public Guid ReportedById { get; set; }
        public Guid? DepartmentId { get; set; }
        public NonConformanceSeverity Severity { get; set; }
        public NonConformanceStatus Status { get; set; }
        public DateTime? ClosedDate { get; set; }
        public Guid? AuditId { get; set; }
        public LogStatus LogStatus { get; set; }
        public Guid CreatedBy { get; set; }
        /// <summary>
        /// The time the log row was written, separate from the record's own CreatedDate.
        /// </summary>
        public DateTime CreatedDate { get; set; }
    }

    public class NonConformanceResponseType
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
    }
}
