using QualityManagement.Data.Dto;

namespace QualityManagement.Data.Entities
{
    /// <summary>
    /// One entry of the history of a document or a folder (CategoryId): what was done, by whom,
    /// and to which user or role it was assigned.
    /// </summary>
    public class DocumentAuditTrail
    {
        public Guid Id { get; set; }
        public Guid? DocumentId { get; set; }
        public Document Document { get; set; }
        public Guid? CategoryId { get; set; }
        public Category Category { get; set; }
        public DocumentOperation OperationName { get; set; }
        public Guid? AssignToUserId { get; set; }
        public Guid? AssignToRoleId { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// A link that shares a document with anyone who has its LinkCode, until LinkExpiryTime and
    /// behind Password (Base64) when these are set.
    /// </summary>
    public class DocumentShareableLink
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public Document Document { get; set; }
        public string LinkCode { get; set; }
        public DateTime? LinkExpiryTime { get; set; }
        public string? Password { get; set; }
        public bool IsAllowDownload { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A user's signature (an image stored at SignatureUrl) on a document.</summary>
    public class DocumentSignature
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public string SignatureUrl { get; set; }
        public Guid SignatureUserId { get; set; }
        public DateTime SignatureDate { get; set; }
    }

    /// <summary>A file uploaded for a file request; Url is its name in the storage.</summary>
    public class FileRequestDocument
    {
        public Guid Id { get; set; }
        public Guid FileRequestId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public Guid? StorageSettingId { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
