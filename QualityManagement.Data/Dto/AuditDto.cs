/*
 * Carries audits, their templates, questions, answers, attachment chunks, reviews, notices and
 * logs between the entities and the callers. A template holds ordered questions with options and
 * an int MaxScore. An audit answers those questions through responses, and each response holds a
 * score, chunked attachments and any non-conformances or CapaRequests raised. Reviewer rows record
 * the status an audit moves through. Names such as AuditorName and AuditTemplateName sit beside
 * their ids as flat copies.
 */
using QualityManagement.Data.Entities;

namespace QualityManagement.Data.Dto
{
    public class AuditDto
    {
        public Guid Id { get; set; }
        public string AuditNumber { get; set; }
        public string? Title { get; set; }
        public Guid AuditTemplateId { get; set; }
        /// <summary>
        /// A flat copy of the template's name. AuditTemplate below is nullable, so a caller cannot
        /// count on the whole template being filled.
        /// </summary>
        public string? AuditTemplateName { get; set; }
        public AuditTemplateDto? AuditTemplate { get; set; }
        public Guid AuditorId { get; set; }
        public string? AuditorName { get; set; }
        public AUDIT_STATUS Status { get; set; }
        /// <summary>
        /// Both scores are decimal, whereas a template question's MaxScore and a response's Score
        /// are int, so these totals can hold fractions.
        /// </summary>
        public decimal TotalScore { get; set; }
        public decimal EffectiveScore { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// The three lists have no initializer, so they stay null until something assigns them;
        /// check for null before iterating.
        /// </summary>
        public List<NonConformanceDto> NonConformances { get; set; }
        public List<CapaRequestDto> CapaRequests { get; set; }
        public List<AuditReviewerDto> AuditReviewers { get; set; }
    }

    /// <summary>An audit with its answers, for its report.</summary>
    public class AuditReportDetailsDto : AuditDto
    {
        /// <summary>
        /// Has no initializer, so it is null until filled. Each entry pairs a question with its
        /// response, its scores and its attachments.
        /// </summary>
        public List<AuditQuestionResponseDto> AuditQuestionResponses { get; set; }
    }

    public class AuditQuestionResponseDto
    {
        public Guid QuestionId { get; set; }
        public string Question { get; set; }
        public AUDIT_TEMPLATE_QUESTION_TYPE InputType { get; set; }
        public decimal EffectiveScore { get; set; }
        public decimal TotalScore { get; set; }
        public string? Response { get; set; }
        public List<AuditResponseAttachmentDto> AuditResponseAttachments { get; set; }
    }

    public class AuditTemplateDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
        public string? IconName { get; set; }
        public AUDIT_TYPE AuditType { get; set; }
        public Guid? DepartmentId { get; set; }
        public string? DepartmentName { get; set; }
        /// <summary>The audit of this template that is not started or in progress, if any.</summary>
        public Guid AuditId { get; set; }
        public List<AuditTemplateQuestionDto> Questions { get; set; }
    }

    public class AuditTemplateQuestionDto
    {
        public Guid Id { get; set; }
        public Guid AuditTemplateId { get; set; }
        public string Question { get; set; }
        public AUDIT_TEMPLATE_QUESTION_TYPE InputType { get; set; }
        /// <summary>
        /// MaxScore is an int, like the Score of AuditResponseDto. OrderNo gives the question's
        /// position in its template, as OrderNo does for the options.
        /// </summary>
        public int MaxScore { get; set; }
        public int OrderNo { get; set; }
        public List<AuditTemplateQuestionOptionDto> QuestionOptions { get; set; }
    }

    public class AuditTemplateQuestionOptionDto
    {
        public Guid Id { get; set; }
        public string OptionText { get; set; }
        public int OrderNo { get; set; }
    }

    public class AuditResponseDto
    {
        public Guid Id { get; set; }
        public Guid AuditId { get; set; }
        /// <summary>
        /// AuditId and QuestionId tie one answer to one question of one audit.
        /// </summary>
        public Guid QuestionId { get; set; }
        public string? Response { get; set; }
        public int Score { get; set; }
        public List<AuditResponseAttachmentDto> AuditResponseAttachments { get; set; }
        public List<NonConformanceDto> NonConformances { get; set; }
        public List<CapaRequestDto> CapaRequests { get; set; }
    }

    public class AuditResponseAttachmentDto
    {
        public Guid Id { get; set; }
        public Guid AuditResponseId { get; set; }
        public string FileName { get; set; }
        public string Extension { get; set; }
        public long FileSize { get; set; }
        /// <summary>
        /// TotalChunk is the number of pieces the file is split into. IsAllChunkUploaded tells
        /// whether every one of those pieces is stored.
        /// </summary>
        public int TotalChunk { get; set; }
        public bool IsAllChunkUploaded { get; set; }
    }

    public class AuditResponseAttachmentChunkDto
    {
        public Guid Id { get; set; }
        public Guid AuditResponseAttachmentId { get; set; }
        /// <summary>
        /// ChunkIndex is this piece's position among the attachment's TotalChunk pieces.
        /// </summary>
        public int ChunkIndex { get; set; }
        public string Extension { get; set; }
        public long Size { get; set; }
    }

    /// <summary>Whether all chunks of an audit answer's attachment were uploaded.</summary>
    public class AuditResponseAttachmentChunkStatus
    {
        public Guid AuditResponseAttachmentId { get; set; }
        public bool Status { get; set; }
    }

    /// <summary>One downloaded chunk of an audit answer's attachment.</summary>
    public class AuditAttachmentDownload : DocumentChunkDownload
    {
    }

    public class AuditReviewerDto
    {
        public Guid Id { get; set; }
        public Guid AuditId { get; set; }
        /// <summary>
        /// ReviewerId is nullable while SubmitterId is not, so a row may have a submitter and no
        /// reviewer. ReviewedOn is a plain DateTime, and it is DateTime.MinValue when unset.
        /// </summary>
        public Guid? ReviewerId { get; set; }
        public string? ReviewerName { get; set; }
        public Guid SubmitterId { get; set; }
        public string? SubmitterName { get; set; }
        public string? Comments { get; set; }
        public AUDIT_STATUS AuditStatus { get; set; }
        public DateTime ReviewedOn { get; set; }
    }

    /// <summary>An audit waiting for the caller's review.</summary>
    public class AuditReviewDetailDto
    {
        public Guid Id { get; set; }
        public string AuditNumber { get; set; }
        public string? Title { get; set; }
        public DateTime ReviewedOn { get; set; }
    }

    /// <summary>A notice about an audit for one user.</summary>
    public class NotificationAuditDto
    {
        public Guid AuditId { get; set; }
        public Guid UserId { get; set; }
        public string Message { get; set; }
        public string? Title { get; set; }
        public NotificationsType NotificationsType { get; set; }
    }

    public class AuditResponseLogDto
    {
        public Guid Id { get; set; }
        public Guid AuditId { get; set; }
        public string? Title { get; set; }
        public AUDIT_STATUS Status { get; set; }
        public string? Response { get; set; }
        /// <summary>
        /// LogStatus is separate from Status: Status holds the audit's AUDIT_STATUS, and LogStatus
        /// holds the log row's own LogStatus.
        /// </summary>
        public LogStatus LogStatus { get; set; }
        public string? CreatedByName { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
