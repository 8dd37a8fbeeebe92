/*
 * Carries CapaRequests and what hangs off them: actions assigned to people, reviews, root causes
 * with an optional methodology, chunked attachments, and log rows that copy a request's fields
 * along with a LogStatus. A request may point back to a non-conformance, an audit or an audit
 * response. Those ids are nullable, so a request can also stand on its own. Names such as
 * RaisedByName and AuditTitle are flat copies next to their ids.
 */
using QualityManagement.Data.Entities;

namespace QualityManagement.Data.Dto
{
    public class CapaRequestDto
    {
        public Guid Id { get; set; }
        public string ReferenceNo { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public Guid? RaisedById { get; set; }
        public string? RaisedByName { get; set; }
        public Guid? NonConformanceId { get; set; }
        public string? NonConformanceTitle { get; set; }
        public Guid? AuditId { get; set; }
        public string? AuditTitle { get; set; }
        public Guid? AuditResponseId { get; set; }
        /// <summary>
        /// Status and Priority are enums. DueDate is nullable, so a request need not have one.
        /// </summary>
        public CapaRequestStatus CapaRequestStatus { get; set; }
        public CapaRequestPriority Priority { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class CapaRequestLogDto
    {
        /// <summary>
        /// Id is the log row's own key, and CapaRequestId points to the request the row copies.
        /// </summary>
        public Guid Id { get; set; }
        public Guid CapaRequestId { get; set; }
        public string ReferenceNo { get; set; }
        public string Title { get; set; }
        public CapaRequestStatus CapaRequestStatus { get; set; }
        public CapaRequestPriority Priority { get; set; }
        public LogStatus LogStatus { get; set; }
        public string? CreatedByName { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class CapaActionDto
    {
        public Guid Id { get; set; }
        public Guid CapaRequestId { get; set; }
        public string? ActionDescription { get; set; }
        /// <summary>
        /// AssignToId is nullable, so an action may be unassigned. CompletedDate stays null until a
        /// date is set.
        /// </summary>
        public Guid? AssignToId { get; set; }
        public string? AssignToName { get; set; }
        public DateTime? DueDate { get; set; }
        public CapaActionStatus Status { get; set; }
        public DateTime? CompletedDate { get; set; }
        /// <summary>
        /// CreatedBy holds a Guid here, while root causes name the same kind of field CreatedById.
        /// </summary>
        public Guid CreatedBy { get; set; }
        public string? CreatedByName { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class CapaReviewDto
    {
        public Guid Id { get; set; }
        public Guid CapaRequestId { get; set; }
        public Guid ReviewedById { get; set; }
        public string? ReviewedByName { get; set; }
        public string? ReviewComment { get; set; }
        public CapaReviewStatus Status { get; set; }
        public DateTime ReviewedDate { get; set; }
    }

    public class CapaRootCauseMethodologyDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
    }

    public class CapaRootCauseDto
    {
        public Guid Id { get; set; }
        public Guid CapaRequestId { get; set; }
        /// <summary>
        /// MethodologyId is nullable, so a root cause can be written with no
        /// CapaRootCauseMethodology.
        /// </summary>
        public Guid? MethodologyId { get; set; }
        public string? MethodologyName { get; set; }
        public string? Description { get; set; }
        public Guid CreatedById { get; set; }
        public string? CreatedByName { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class CapaAttachmentDto
    {
        public Guid Id { get; set; }
        public Guid CapaRequestId { get; set; }
        public string FileName { get; set; }
        public long FileSize { get; set; }
        public string Extension { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// IsChunk tells whether the file is stored as TotalChunk pieces, and IsAllChunkUploaded
        /// tells whether all of them are in.
        /// </summary>
        public bool IsChunk { get; set; }
        public int TotalChunk { get; set; }
        public bool IsAllChunkUploaded { get; set; }
    }

    public class CapaAttachmentChunkDto
    {
        public Guid Id { get; set; }
        public Guid CapaAttachmentId { get; set; }
        /// <summary>
        /// ChunkIndex is this piece's position among its attachment's TotalChunk pieces.
        /// </summary>
        public int ChunkIndex { get; set; }
        public string Extension { get; set; }
        public long Size { get; set; }
    }

    /// <summary>Whether all chunks of a CAPA attachment were uploaded.</summary>
    public class CapaAttachmentChunkStatus
    {
        public Guid CapaAttachmentId { get; set; }
        public bool Status { get; set; }
    }

    /// <summary>One downloaded chunk of a CAPA attachment.</summary>
    public class CapaAttachmentDownload : DocumentChunkDownload
    {
    }
}
