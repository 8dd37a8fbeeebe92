/*
 * Models audits: templates of scored, ordered questions; audits made from a template by an
 * auditor; one answer per question with a score and attachments; review steps; and log rows that
 * copy an audit or answer after a change. Audits and answers each link to the non-conformances and
 * CAPA requests raised from them. Attachments are stored as numbered chunks under a parent row
 * that records the chunk count and whether all chunks have arrived. The enums keep older names as
 * aliases with the same values, so a stored integer means the same thing under either name.
 */
namespace QualityManagement.Data.Entities
{
    public enum AUDIT_STATUS
    {
        Created,
        InProgress,
        /// <summary>
        /// NOT_STARTED and IN_PROGRESS alias Created (0) and InProgress (1); ToString on such a
        /// value may return either name.
        /// </summary>
        NOT_STARTED = Created,
        IN_PROGRESS = InProgress,
        /// <summary>
        /// Submitted is pinned at 4, leaving 2 and 3 unnamed; the rest count on from it, so
        /// AuditToBeReviewed is 5, ReviewRejected 6, Rework 7, ReAuditRequired 8 and Completed 9.
        /// </summary>
        Submitted = 4,
        AuditToBeReviewed,
        ReviewRejected,
        Rework,
        ReAuditRequired,
        Completed
    }

    public enum AUDIT_TYPE
    {
        /// <summary>
        /// Internal is 0, External 1 and Supplier 2.
        /// </summary>
        Internal,
        External,
        Supplier
    }

    public enum AUDIT_TEMPLATE_QUESTION_TYPE
    {
        TEXT,
        YES_NO,
        NUMBER,
        SINGLE_SELECT,
        MULTI_SELECT,
        /// <summary>
        /// The two MULTIPLE_CHOICE names alias SINGLE_SELECT (3) and MULTI_SELECT (4).
        /// </summary>
        MULTIPLE_CHOICE_RADIO = SINGLE_SELECT,
        MULTIPLE_CHOICE_CHECKBOX = MULTI_SELECT,
        /// <summary>
        /// FILE_UPLOAD is fixed at 7, so 5 and 6 have no name.
        /// </summary>
        FILE_UPLOAD = 7
    }

    /// <summary>A template of audits: its questions, each with a maximum score.</summary>
    public class AuditTemplate
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
        public string? IconName { get; set; }
        public AUDIT_TYPE AuditType { get; set; }
        public Guid? DepartmentId { get; set; }
        public Department? Department { get; set; }
        /// <summary>
        /// CreatedDate defaults to the UTC time of construction; a value set afterwards, as when a
        /// row is loaded, replaces it.
        /// </summary>
        public DateTime CreatedDate { get; set; } = DateTime.UtcNow;
        public List<AuditTemplateQuestion> Questions { get; set; } = new();
        public List<Audit> Audits { get; set; } = new();
    }

    public class AuditTemplateQuestion
    {
        public Guid Id { get; set; }
        public Guid AuditTemplateId { get; set; }
        public string Question { get; set; }
        public AUDIT_TEMPLATE_QUESTION_TYPE InputType { get; set; }
        public int MaxScore { get; set; }
        public int OrderNo { get; set; }
        /// <summary>
        /// Options sit with their question, and each option's OrderNo gives its place.
        /// </summary>
        public List<AuditTemplateQuestionOption> QuestionOptions { get; set; } = new();
    }

    public class AuditTemplateQuestionOption
    {
        public Guid Id { get; set; }
        public Guid AuditTemplateQuestionId { get; set; }
        public string OptionText { get; set; }
        public int OrderNo { get; set; }
    }

    /// <summary>
    /// An audit made from a template by an auditor; its number is AUD-[year]-[0000].
    /// </summary>
    public class Audit
    {
        public Guid Id { get; set; }
        public string AuditNumber { get; set; }
        public string? Title { get; set; }
        public Guid AuditTemplateId { get; set; }
        public AuditTemplate AuditTemplate { get; set; }
        public Guid AuditorId { get; set; }
        public User Auditor { get; set; }
        public AUDIT_STATUS Status { get; set; }
        /// <summary>
        /// TotalScore and EffectiveScore are decimals, while each answer's Score is an int.
        /// </summary>
        public decimal TotalScore { get; set; }
        public decimal EffectiveScore { get; set; }
        public DateTime CreatedDate { get; set; } = DateTime.UtcNow;
        public List<NonConformance> NonConformances { get; set; } = new();
        public List<CapaRequest> CapaRequests { get; set; } = new();
        public List<AuditReviewer> AuditReviewers { get; set; } = new();
        public List<AuditResponse> AuditResponses { get; set; } = new();
    }

    /// <summary>The answer of an audit to one question of its template, with its score.</summary>
    public class AuditResponse
    {
        public Guid Id { get; set; }
        public Guid AuditId { get; set; }
        public Guid QuestionId { get; set; }
        public string? Response { get; set; }
        public int Score { get; set; }
        public DateTime CreatedDate { get; set; } = DateTime.UtcNow;
        public List<NonConformance> NonConformances { get; set; } = new();
        public List<CapaRequest> CapaRequests { get; set; } = new();
        public List<AuditResponseAttachment> AuditResponseAttachments { get; set; } = new();
    }

    /// <summary>A copy of an audit or of one of its answers as it stood after a change.</summary>
    public class AuditResponseLog
    {
        public Guid Id { get; set; }
        public Guid AuditId { get; set; }
        public string? Title { get; set; }
        public AUDIT_STATUS Status { get; set; }
        /// <summary>
        /// QuestionId, Response and Score are nullable, so a log row may carry no answer fields at
        /// all.
        /// </summary>
        public Guid? QuestionId { get; set; }
        public string? Response { get; set; }
        public int? Score { get; set; }
        public LogStatus LogStatus { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A step of an audit's review: who submitted it, who reviews it, the status and comments.</summary>
    public class AuditReviewer
    {
        public Guid Id { get; set; }
        public Guid AuditId { get; set; }
        public Audit Audit { get; set; }
        /// <summary>
        /// ReviewerId and Reviewer may be null while SubmitterId is required, so a step can be
        /// stored with a submitter and no reviewer.
        /// </summary>
        public Guid? ReviewerId { get; set; }
        public User? Reviewer { get; set; }
        public Guid SubmitterId { get; set; }
        public User Submitter { get; set; }
        public string? Comments { get; set; }
        public AUDIT_STATUS AuditStatus { get; set; }
        /// <summary>
        /// ReviewedOn is not nullable; a row that never sets it holds DateTime.MinValue.
        /// </summary>
        public DateTime ReviewedOn { get; set; }
    }

    /// <summary>A file attached to an audit answer, uploaded in TotalChunk chunks; deleted ones keep IsDeleted set.</summary>
    public class AuditResponseAttachment
    {
        public Guid Id { get; set; }
        public Guid AuditResponseId { get; set; }
        public AuditResponse AuditResponse { get; set; }
        public string FileName { get; set; }
        public string Extension { get; set; }
        public long FileSize { get; set; }
        public int TotalChunk { get; set; }
        public bool IsAllChunkUploaded { get; set; }
        public Guid? StorageSettingId { get; set; }
        public byte[]? Key { get; set; }
        public byte[]? IV { get; set; }
        public bool IsDeleted { get; set; }
        public Guid? ModifiedBy { get; set; }
        /// <summary>
        /// The chunk list starts empty; each chunk row names this attachment by
        /// AuditResponseAttachmentId.
        /// </summary>
        public List<AuditResponseAttachmentChunk> AuditResponseAttachmentChunks { get; set; } = new();
    }

    public class AuditResponseAttachmentChunk
    {
        public Guid Id { get; set; }
        public Guid AuditResponseAttachmentId { get; set; }
        /// <summary>
        /// ChunkIndex gives a chunk's place in the file, and each chunk has its own Url and Size.
        /// </summary>
        public int ChunkIndex { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
        public long Size { get; set; }
    }
}
