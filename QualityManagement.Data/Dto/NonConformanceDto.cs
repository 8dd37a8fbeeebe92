/*
 * Carries non-conformances to and from callers as flat objects. Each one holds the ids it links to
 * beside display names such as ReportedByName and DepartmentName, its responses nest under it, and
 * each response nests its attachments. Attachments travel in chunks: an attachment row records how
 * many chunks make the file and whether all have arrived, while chunk rows name their attachment
 * and their index. A separate log type carries a non-conformance's number, title, severity and
 * status together with a LogStatus and the name of who created the row.
 */
using QualityManagement.Data.Entities;

namespace QualityManagement.Data.Dto
{
    public class NonConformanceDto
    {
        public Guid Id { get; set; }
        public string NCNumber { get; set; }
        public string? Title { get; set; }
        public string? Description { get; set; }
        public Guid ReportedById { get; set; }
        public string? ReportedByName { get; set; }
        public Guid? DepartmentId { get; set; }
        public string? DepartmentName { get; set; }
        public NonConformanceSeverity Severity { get; set; }
        public NonConformanceStatus Status { get; set; }
        public DateTime? ClosedDate { get; set; }
        /// <summary>
        /// AuditId and AuditResponseId are both optional, so a non-conformance may carry no audit
        /// link, a link to an audit, or a link to one answer of it.
        /// </summary>
        public Guid? AuditId { get; set; }
        public string? AuditTitle { get; set; }
        public Guid? AuditResponseId { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<NonConformanceResponseDto> NonConformanceResponses { get; set; }
    }

    public class NonConformanceResponseDto
    {
        public Guid Id { get; set; }
        public Guid NonConformanceId { get; set; }
        public string? Title { get; set; }
        public Guid? NonConformanceResponseTypeId { get; set; }
        public string? ResponseTypeName { get; set; }
        public string? ResponseDescription { get; set; }
        public Guid? ResponsiblePersonId { get; set; }
        public string? ResponsiblePersonName { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? CompletionDate { get; set; }
        /// <summary>
        /// IsEffective is a plain bool, so a response that has not been verified still reads false
        /// rather than unknown.
        /// </summary>
        public bool IsEffective { get; set; }
        public Guid? VerifiedById { get; set; }
        public string? VerifiedByName { get; set; }
        public DateTime? VerificationDate { get; set; }
        public List<NonConformanceRespAttachmentDto> NonConformanceRespAttachments { get; set; }
    }

    public class NonConformanceRespAttachmentDto
    {
        public Guid Id { get; set; }
        public Guid NonConformanceResponseId { get; set; }
        public string FileName { get; set; }
        public string Extension { get; set; }
        /// <summary>
        /// TotalChunk and IsAllChunkUploaded together let a reader tell a partly uploaded file from
        /// a complete one.
        /// </summary>
        public int TotalChunk { get; set; }
        public bool IsAllChunkUploaded { get; set; }
    }

    public class NonConformanceRespAttachmentChunkDto
    {
        public Guid Id { get; set; }
        public Guid NonConformanceRespAttachmentId { get; set; }
        public int ChunkIndex { get; set; }
        public string Extension { get; set; }
        public long Size { get; set; }
    }

    public class NonConformanceResponseTypeDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
    }

    public class NonConformanceLogDto
    {
        public Guid Id { get; set; }
        public Guid NonConformanceId { get; set; }
        public string NCNumber { get; set; }
        public string? Title { get; set; }
        public NonConformanceSeverity Severity { get; set; }
        public NonConformanceStatus Status { get; set; }
        public LogStatus LogStatus { get; set; }
        public string? CreatedByName { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
