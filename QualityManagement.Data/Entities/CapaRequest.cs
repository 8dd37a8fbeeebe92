/*
 * Models CAPA requests: a request optionally linked to a non-conformance, an audit or one audit
 * answer, with actions assigned to users, root causes found by a methodology, reviews, attachments
 * stored as numbered chunks, and log rows that copy a request after a change. The two ForeignKey
 * attributes tie navigations to key properties whose names the default conventions would not pair
 * with them. The enums are numbered from 0 in the order written, so reordering them changes their
 * integer values.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace QualityManagement.Data.Entities
{
    public enum CapaRequestStatus
    {
        /// <summary>
        /// Draft is 0 and Cancelled is 5; Open, InProgress, Closed and Rejected take 1 to 4.
        /// </summary>
        Draft,
        Open,
        InProgress,
        Closed,
        Rejected,
        Cancelled
    }

    public enum CapaRequestPriority
    {
        /// <summary>
        /// Values run from Low at 0 up to Critical at 3, so a larger value is a higher priority.
        /// </summary>
        Low,
        Medium,
        High,
        Critical
    }

    public enum CapaActionStatus
    {
        /// <summary>
        /// NotStarted is 0, so a new action has this status unless Status is set.
        /// </summary>
        NotStarted,
        InProgress,
        Blocked,
        Completed,
        Rejected
    }

    public enum CapaReviewStatus
    {
        Pending,
        Approved,
        Rejected
    }

    /// <summary>
    /// A corrective and preventive action request, numbered CAPA-[year]-[0000], raised by hand, from
    /// a non-conformance or from an audit.
    /// </summary>
    public class CapaRequest
    {
        public Guid Id { get; set; }
        public string ReferenceNo { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public Guid? RaisedById { get; set; }
        /// <summary>
        /// RaisedBY is nullable, like RaisedById, so a request may have no raiser set.
        /// </summary>
        public User? RaisedBY { get; set; }
        /// <summary>
        /// All three source links are optional and independent of each other.
        /// </summary>
        public Guid? NonConformanceId { get; set; }
        public NonConformance? NonConformance { get; set; }
        public Guid? AuditId { get; set; }
        public Audit? Audit { get; set; }
        /// <summary>
        /// AuditResponseId has no navigation property, unlike NonConformanceId and AuditId.
        /// </summary>
        public Guid? AuditResponseId { get; set; }
        public CapaRequestStatus CapaRequestStatus { get; set; }
        public CapaRequestPriority Priority { get; set; }
        public DateTime? DueDate { get; set; }
        /// <summary>
        /// CreatedDate defaults to the UTC time of construction; ModifiedDate stays null until set.
        /// </summary>
        public DateTime CreatedDate { get; set; } = DateTime.UtcNow;
        public DateTime? ModifiedDate { get; set; }
        public List<CapaAction> CapaActions { get; set; } = new();
        public List<CapaRootCause> CapaRootCauses { get; set; } = new();
        public List<CapaAttachment> CapaAttachments { get; set; } = new();
        public List<CapaReview> CapaReviews { get; set; } = new();
    }

    /// <summary>A copy of a CAPA request as it stood after a change.</summary>
    public class CapaRequestLog
    {
        public Guid Id { get; set; }
        public Guid CapaRequestId { get; set; }
        public string ReferenceNo { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public Guid? RaisedById { get; set; }
        public Guid? NonConformanceId { get; set; }
        public Guid? AuditId { get; set; }
        public CapaRequestStatus CapaRequestStatus { get; set; }
        public CapaRequestPriority Priority { get; set; }
        public DateTime? DueDate { get; set; }
        public LogStatus LogStatus { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>An action of a CAPA request, assigned to a user.</summary>
    public class CapaAction
    {
        public Guid Id { get; set; }
        public Guid CapaRequestId { get; set; }
        public CapaRequest CapaRequest { get; set; }
        public string? ActionDescription { get; set; }
        /// <summary>
        /// AssignToId and AssignTo may be null, so an action can be unassigned.
        /// </summary>
        public Guid? AssignToId { get; set; }
        public User? AssignTo { get; set; }
        public DateTime? DueDate { get; set; }
        public CapaActionStatus Status { get; set; }
        public DateTime? CompletedDate { get; set; }
        public Guid CreatedBy { get; set; }
        /// <summary>
        /// ForeignKey binds CreatedByUser to the CreatedBy column; without it, the conventions
        /// would not link a navigation named CreatedByUser to a key named CreatedBy.
        /// </summary>
        [ForeignKey(nameof(CreatedBy))]
        public User? CreatedByUser { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A review of a CAPA request by a user.</summary>
    public class CapaReview
    {
        public Guid Id { get; set; }
        public Guid CapaRequestId { get; set; }
        public Guid ReviewedById { get; set; }
        public User ReviewedBy { get; set; }
        public string? ReviewComment { get; set; }
        public CapaReviewStatus Status { get; set; }
        public DateTime ReviewedDate { get; set; }
    }

    public class CapaRootCauseMethodology
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
    }

    /// <summary>A root cause of a CAPA request, found with a methodology.</summary>
    public class CapaRootCause
    {
        public Guid Id { get; set; }
        public Guid CapaRequestId { get; set; }
        public Guid? MethodologyId { get; set; }
        /// <summary>
        /// ForeignKey makes MethodologyId the key of this navigation; otherwise the conventions
        /// would look for a key under a name built from the navigation's name.
        /// </summary>
        [ForeignKey(nameof(MethodologyId))]
        public CapaRootCauseMethodology? CapaRootCauseMethodology { get; set; }
        public string? Description { get; set; }
        public Guid CreatedById { get; set; }
        public User CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A file attached to a CAPA request, uploaded in TotalChunk chunks.</summary>
    public class CapaAttachment
    {
        public Guid Id { get; set; }
        public Guid CapaRequestId { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public string Extension { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// IsChunk sits beside TotalChunk and IsAllChunkUploaded; unlike AuditResponseAttachment,
        /// this row has no chunk list and no IsDeleted flag.
        /// </summary>
        public bool IsChunk { get; set; }
        public int TotalChunk { get; set; }
        public bool IsAllChunkUploaded { get; set; }
        public Guid? StorageSettingId { get; set; }
        public byte[]? Key { get; set; }
        public byte[]? IV { get; set; }
    }

    /// <summary>
    /// Chunks point at their attachment only through CapaAttachmentId, since CapaAttachment has no
    /// collection of them.
    /// </summary>
    public class CapaAttachmentChunk
    {
        public Guid Id { get; set; }
        public Guid CapaAttachmentId { get; set; }
        public int ChunkIndex { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
        public long Size { get; set; }
    }
}
