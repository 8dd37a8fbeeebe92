/*
 * Carries folders, role access to folders and the archive retention setting. The first two types
 * also carry a StatusCode and Messages, and Messages starts as an empty list.
 */
namespace QualityManagement.Data.Dto
{
    /// <summary>A folder; on failure StatusCode and Messages tell why.</summary>
    public class CategoryDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// ParentId is nullable: a folder without one has no parent folder.
        /// </summary>
        public Guid? ParentId { get; set; }
        public bool IsArchive { get; set; }
        public DateTime CreatedDate { get; set; }
        public int StatusCode { get; set; }
        public List<string> Messages { get; set; } = new();
    }

    /// <summary>A role's access to a folder; on failure StatusCode and Messages tell why.</summary>
    public class CategoryRolePermissionDto
    {
        public Guid Id { get; set; }
        public Guid CategoryId { get; set; }
        public Guid RoleId { get; set; }
        /// <summary>
        /// StartDate and EndDate are nullable and go with IsTimeBound.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsTimeBound { get; set; }
        public bool IsAllowDownload { get; set; }
        public int StatusCode { get; set; }
        public List<string> Messages { get; set; } = new();
    }

    public class ArchiveRetentionDto
    {
        public Guid Id { get; set; }
        /// <summary>
        /// RetentionPeriodInDays is nullable, so retention can be switched on or off with no period
        /// stored.
        /// </summary>
        public int? RetentionPeriodInDays { get; set; }
        public bool IsEnabled { get; set; }
    }
}
