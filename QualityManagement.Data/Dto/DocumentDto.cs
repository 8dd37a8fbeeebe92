/*
 * Carries documents and what surrounds them: metadata tags, user and role permissions, sharing,
 * comments, audit-trail entries, shareable links, signatures, file-request documents, per-folder
 * counts and stored chunks. Several types carry StatusCode and Messages. Messages starts as an
 * empty list, so it is never null on a new instance. A document may be split into chunks that are
 * kept per DocumentVersionId.
 */
namespace QualityManagement.Data.Dto
{
    /// <summary>A document; on failure StatusCode and Messages tell why.</summary>
    public class DocumentDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string DocumentNumber { get; set; }
        public Guid CategoryId { get; set; }
        public string CategoryName { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
        /// <summary>
        /// StorageSettingId is nullable while StorageType is not, so a document always has a
        /// StorageType value; when unset, that value is the enum's zero member.
        /// </summary>
        public Guid? StorageSettingId { get; set; }
        public StorageType StorageType { get; set; }
        public Guid? DocumentVersionId { get; set; }
        /// <summary>
        /// IsChunk tells whether the file is stored as chunks, and IsAllChunkUploaded tells whether
        /// all of them are in.
        /// </summary>
        public bool IsChunk { get; set; }
        public bool IsAllChunkUploaded { get; set; }
        public bool IsShared { get; set; }
        public bool IsArchive { get; set; }
        /// <summary>
        /// SignById and SignDate are both nullable, so a document need not be signed.
        /// </summary>
        public Guid? SignById { get; set; }
        public DateTime? SignDate { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// RetentionDate is a DateOnly, a day with no time, while RetentionPeriodInDays counts
        /// days. OnExpiryAction is nullable, names a RETENTION_ACTION_ENUM member, and is written
        /// with its Entities namespace.
        /// </summary>
        public DateOnly? RetentionDate { get; set; }
        public int? RetentionPeriodInDays { get; set; }
        public Entities.RETENTION_ACTION_ENUM? OnExpiryAction { get; set; }
        public Guid CreatedBy { get; set; }
        public string CreatedByName { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add metadata without a null check.
        /// </summary>
        public List<DocumentMetaDataDto> DocumentMetaDatas { get; set; } = new();
        public int StatusCode { get; set; }
        public List<string> Messages { get; set; } = new();
    }

    public class DocumentMetaDataDto
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public Guid? DocumentMetaTagId { get; set; }
        /// <summary>
        /// Metatag holds a text value and MetaTagDate a nullable date value. MetaTagType tells
        /// which kind the tag is.
        /// </summary>
        public string Metatag { get; set; }
        public DateTime? MetaTagDate { get; set; }
        public MetaTagType MetaTagType { get; set; }
    }

    public class DocumentMetaTagDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public MetaTagType Type { get; set; }
        public bool IsEditable { get; set; }
    }

    /// <summary>A user's access to a document; on failure StatusCode and Messages tell why.</summary>
    public class DocumentUserPermissionDto
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public Guid UserId { get; set; }
        public bool IsTimeBound { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsAllowDownload { get; set; }
        public int StatusCode { get; set; }
        public List<string> Messages { get; set; } = new();
    }

    /// <summary>A role's access to a document; on failure StatusCode and Messages tell why.</summary>
    public class DocumentRolePermissionDto
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public Guid RoleId { get; set; }
        public bool IsTimeBound { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsAllowDownload { get; set; }
        public int StatusCode { get; set; }
        public List<string> Messages { get; set; } = new();
    }

    /// <summary>Who may see a document: a user or a role, and until when.</summary>
    public class DocumentPermissionDto
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Type is a string, not an enum. UserId and RoleId are both nullable, so one row can carry
        /// either a user or a role.
        /// </summary>
        public string Type { get; set; }
        public Guid? UserId { get; set; }
        public Guid? RoleId { get; set; }
        public string Name { get; set; }
        public bool IsTimeBound { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsAllowDownload { get; set; }
    }

    /// <summary>The users and roles that a document and its folder are shared with.</summary>
    public class SharePermissionDto
    {
        /// <summary>
        /// Both lists start empty, so neither is null on a new instance.
        /// </summary>
        public List<DocumentPermissionDto> DocumentPermissions { get; set; } = new();
        public List<DocumentPermissionDto> CategoryPermissions { get; set; } = new();
    }

    public class DocumentCommentDto
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// CreatedBy is a string here, whereas DocumentDto's CreatedBy is a Guid.
        /// </summary>
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>An entry of the audit trail; on failure StatusCode and Messages tell why.</summary>
    public class DocumentAuditTrailDto
    {
        public Guid Id { get; set; }
        public Guid? DocumentId { get; set; }
        public string DocumentName { get; set; }
        public Guid? CategoryId { get; set; }
        public string CategoryName { get; set; }
        /// <summary>
        /// OperationName is a string, not the DocumentOperation enum. DocumentId and CategoryId are
        /// both nullable, so an entry may lack either.
        /// </summary>
        public string OperationName { get; set; }
        public Guid? AssignToUserId { get; set; }
        public Guid? AssignToRoleId { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public int StatusCode { get; set; }
        public List<string> Messages { get; set; } = new();
    }

    public class DocumentShareableLinkDto
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public string DocumentName { get; set; }
        public string Url { get; set; }
        /// <summary>
        /// LinkExpiryTime is nullable, so a link may have no expiry. HasPassword and IsLinkExpired
        /// are stored flags; nothing in this type computes them from Password or LinkExpiryTime.
        /// </summary>
        public string LinkCode { get; set; }
        public DateTime? LinkExpiryTime { get; set; }
        public string Password { get; set; }
        public bool IsAllowDownload { get; set; }
        public bool HasPassword { get; set; }
        public bool IsLinkExpired { get; set; }
    }

    public class DocumentSignatureDto
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public string SignatureUrl { get; set; }
        public Guid SignatureUserId { get; set; }
        public DateTime SignatureDate { get; set; }
    }

    public class FileRequestDocumentDto
    {
        public Guid Id { get; set; }
        public Guid FileRequestId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
    }

    /// <summary>How many documents a folder holds.</summary>
    public class DocumentByCategory
    {
        public Guid CategoryId { get; set; }
        public string CategoryName { get; set; }
        public int DocumentCount { get; set; }
    }

    /// <summary>Whether every chunk of a non-conformance response attachment was uploaded.</summary>
    public class NCAttachmentChunkStatus
    {
        public Guid NonConformanceRespAttachmentId { get; set; }
        public bool Status { get; set; }
    }

    /// <summary>What was done to a document or a folder, as the audit trail records it.</summary>
    public enum DocumentOperation
    {
        /// <summary>
        /// Every member has an explicit number, so renumbering or inserting in the middle changes
        /// which member a stored or sent integer means. Add new members at the end.
        /// </summary>
        Read = 0,
        Created = 1,
        Modified = 2,
        Deleted = 3,
        Download = 4,
        AssignedTo = 5,
        Archive = 6,
        Expire = 7,
        CreateFolder = 8,
        DeleteFolder = 9,
        ArchieveFolder = 10,
        Assign = 11,
        SharedFolder = 12,
        CategoryExpire = 13,
        Add_Permission = 14,
        Remove_Permission = 15,
        Comment = 16
    }
}

namespace QualityManagement.Data.Dto.Document
{
    /// <summary>A stored chunk of a document version, to be downloaded in ChunkIndex order.</summary>
    public class DocumentChunkDto
    {
        /// <summary>
        /// DocumentVersionId ties each chunk to one version of a document, not to the document
        /// itself.
        /// </summary>
        public Guid Id { get; set; }
        public Guid DocumentVersionId { get; set; }
        public int ChunkIndex { get; set; }
        public string Url { get; set; }
    }
}
