/*
 * Defines complaints, their types and log copies, and the status, priority and reporter enums they
 * use. A ComplaintLog repeats every Complaint field and adds LogStatus, CreatedDate and CreatedBy,
 * so a log row can be written by copying the complaint's values at that moment.
 */
namespace QualityManagement.Data.Entities
{
    /// <summary>
    /// A complaint, numbered per year, of a type and assigned to a user.
    /// </summary>
    public class Complaint
    {
        public Guid Id { get; set; }
        public string ComplaintNo { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime ComplaintDate { get; set; }
        public ReportedByEnum ReportedBy { get; set; }
        /// <summary>
        /// A null value leaves the complaint without an assigned user.
        /// </summary>
        public Guid? AssignedToId { get; set; }
        public User AssignedTo { get; set; }
        public Guid ComplaintTypeId { get; set; }
        public ComplaintType ComplaintType { get; set; }
        public ComplaintPriorityEnum Priority { get; set; }
        public ComplaintStatusEnum Status { get; set; }
        public string? ResolutionSummary { get; set; }
    }

    public class ComplaintType
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
    }

    /// <summary>
    /// A copy of a complaint as it stood when it was filed or changed.
    /// </summary>
    public class ComplaintLog
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Points back to the logged complaint, while Id belongs to the log row itself, so one
        /// complaint can have many log rows.
        /// </summary>
        public Guid ComplaintId { get; set; }
        public LogStatus LogStatus { get; set; }
        public string ComplaintNo { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime ComplaintDate { get; set; }
        public ReportedByEnum ReportedBy { get; set; }
        public Guid? AssignedToId { get; set; }
        public User AssignedTo { get; set; }
        public Guid ComplaintTypeId { get; set; }
        public ComplaintType ComplaintType { get; set; }
        public ComplaintPriorityEnum Priority { get; set; }
        public ComplaintStatusEnum Status { get; set; }
        public string? ResolutionSummary { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid CreatedBy { get; set; }
    }

    public enum ComplaintStatusEnum
    {
        Draft,
        Open,
        InProgress,
        Overdue,
        OverdueInProgress,
        Done,
        Closed,
        Rejected
    }

    /// <summary>
    /// Lacks Draft, so each name's number is one lower than in ComplaintStatusEnum: Open is 0 here
    /// but 1 there, so converting between the two enums by integer value lands on a different name.
    /// </summary>
    public enum ComplaintActionStatusEnum
    {
        Open,
        InProgress,
        Overdue,
        OverdueInProgress,
        Done,
        Closed,
        Rejected
    }

    /// <summary>
    /// Values rise with urgency, from Low 0 to Critical 3, so comparing the integers orders
    /// priorities.
    /// </summary>
    public enum ComplaintPriorityEnum
    {
        Low,
        Medium,
        High,
        Critical
    }

    public enum ReportedByEnum
    {
        Customer,
        Employee,
        Supplier,
        Other
    }
}
