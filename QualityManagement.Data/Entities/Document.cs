/*
 * Defines a document, its meta data and its per-user and per-role access grants. A document lists
 * its workflow instances, its meta data rows and both kinds of permission. Each permission names
 * the document and either a user or a role, and it may be limited in time and in whether download
 * is allowed.
 */
namespace QualityManagement.Data
{
    /// <summary>
    /// A document of a folder (category); its file is stored, whole or in chunks, with the storage
    /// setting StorageSettingId, encrypted with Key and IV when these are set.
    /// </summary>
    public class Document
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string DocumentNumber { get; set; }
        public Guid CategoryId { get; set; }
        public Entities.Category Category { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
        public Guid? StorageSettingId { get; set; }
        public StorageType StorageType { get; set; }
        public byte[]? Key { get; set; }
        public byte[]? IV { get; set; }
        /// <summary>
        /// IsChunk marks a file stored in pieces, and IsAllChunkUploaded then tells whether all
        /// pieces are stored.
        /// </summary>
        public bool IsChunk { get; set; }
        public bool IsAllChunkUploaded { get; set; }
        public bool IsAddedPageIndxing { get; set; }
        public bool IsShared { get; set; }
        public bool IsArchive { get; set; }
        public Guid? SignById { get; set; }
        public DateTime? SignDate { get; set; }
        public string? Comment { get; set; }
        /// <summary>
        /// RetentionDate and RetentionPeriodInDays set the document's retention, and OnExpiryAction
        /// sets what follows it. All three are nullable, so a document may have no retention.
        /// </summary>
        public DateOnly? RetentionDate { get; set; }
        public int? RetentionPeriodInDays { get; set; }
        public Entities.RETENTION_ACTION_ENUM? OnExpiryAction { get; set; }
        /// <summary>
        /// Deleted documents stay as rows with this flag set.
        /// </summary>
        public bool IsDeleted { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime? ModifiedDate { get; set; }
        public List<WorkflowInstance> WorkflowInstances { get; set; }
        public List<DocumentMetaData> DocumentMetaDatas { get; set; }
        public List<DocumentUserPermission> DocumentUserPermissions { get; set; }
        public List<DocumentRolePermission> DocumentRolePermissions { get; set; }
    }

    public class DocumentMetaData
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        /// <summary>
        /// A nullable tag reference. Metatag holds a text value and MetaTagDate a date value,
        /// matching the Text and Date tag types.
        /// </summary>
        public Guid? DocumentMetaTagId { get; set; }
        public DocumentMetaTag DocumentMetaTag { get; set; }
        public string? Metatag { get; set; }
        public DateTime? MetaTagDate { get; set; }
    }

    /// <summary>
    /// A user's access to a document, until EndDate when IsTimeBound.
    /// </summary>
    public class DocumentUserPermission
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public Document Document { get; set; }
        public Guid UserId { get; set; }
        /// <summary>
        /// When true, StartDate and EndDate bound the grant; when false, both dates may stay null.
        /// </summary>
        public bool IsTimeBound { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Separate from viewing access, so a grant can allow viewing without allowing download.
        /// </summary>
        public bool IsAllowDownload { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// A role's access to a document, until EndDate when IsTimeBound.
    /// </summary>
    public class DocumentRolePermission
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public Document Document { get; set; }
        public Guid RoleId { get; set; }
        public bool IsTimeBound { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsAllowDownload { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
