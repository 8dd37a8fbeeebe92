using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR
{
    public class AddCategoryCommand : IRequest<CategoryDto>
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Guid? ParentId { get; set; }
    }

    /// <summary>
    /// Shares the folders (ids as strings) with the users and roles, from StartDate to the end of
    /// EndDate's day when IsTimeBound; IsAllowEmailNotification e-mails the users.
    /// </summary>
    public class CategoryPermissionUserRoleCommand : IRequest<bool>
    {
        public List<string> Categories { get; set; } = new();
        public List<string> Users { get; set; } = new();
        public List<string> Roles { get; set; } = new();
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public bool IsTimeBound { get; set; }
        public bool IsAllowDownload { get; set; }
        public bool IsAllowEmailNotification { get; set; }
    }

    /// <summary>Deletes the archived documents and folders older than the archive's retention period.</summary>
    public class ArchiveRetentionDocumentBackgroundServiceCommand : IRequest<bool>
    {
    }
}
