namespace QualityManagement.Data.Entities
{
    /// <summary>
    /// A folder of documents, under ParentId. An archived folder's descendants point at the folder
    /// that was archived (ArchiveParentId).
    /// </summary>
    public class Category
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
        public Guid? ParentId { get; set; }
        public bool IsArchive { get; set; }
        public Guid? ArchiveById { get; set; }
        public Guid? ArchiveParentId { get; set; }
        public bool IsDeleted { get; set; }
        public Guid? DeletedBy { get; set; }
        public DateTime? DeletedDate { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }

    /// <summary>
    /// A user's access to a folder, from StartDate to EndDate when IsTimeBound; ParentId is the
    /// permission of the parent folder that this one was inherited from.
    /// </summary>
    public class CategoryUserPermission
    {
        public Guid Id { get; set; }
        public Guid CategoryId { get; set; }
        public Guid UserId { get; set; }
        public Guid? ParentId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsTimeBound { get; set; }
        public bool IsAllowDownload { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A role's access to a folder; as CategoryUserPermission.</summary>
    public class CategoryRolePermission
    {
        public Guid Id { get; set; }
        public Guid CategoryId { get; set; }
        public Guid RoleId { get; set; }
        public Guid? ParentId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsTimeBound { get; set; }
        public bool IsAllowDownload { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// The archive's retention: archived documents and folders untouched for
    /// RetentionPeriodInDays are deleted when IsEnabled.
    /// </summary>
    public class ArchiveRetention
    {
        public Guid Id { get; set; }
        public int? RetentionPeriodInDays { get; set; }
        public bool IsEnabled { get; set; }
    }

    /// <summary>What a document's retention does when its retention date comes.</summary>
    public enum RETENTION_ACTION_ENUM
    {
        None = 0,
        Archive = 1,
        Delete = 2
    }
}
