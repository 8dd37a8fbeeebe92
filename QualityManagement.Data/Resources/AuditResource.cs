using QualityManagement.Data.Entities;

namespace QualityManagement.Data.Resources
{
    /// <summary>Which page of the audits to read, sorted by OrderBy, and the filters.</summary>
    public class AuditResource
    {
        public int Skip { get; set; }
        public int PageSize { get; set; } = 10;
        public string OrderBy { get; set; } = "CreatedDate desc";
        public string? Title { get; set; }
        public Guid? AuditorId { get; set; }
        public AUDIT_STATUS? Status { get; set; }
    }

    /// <summary>Which page of the audit templates to read, and the filters.</summary>
    public class AuditTemplateResource
    {
        public int Skip { get; set; }
        public int PageSize { get; set; } = 10;
        public string OrderBy { get; set; } = "Name asc";
        public string? Name { get; set; }
        public Guid? DepartmentId { get; set; }
    }

    /// <summary>Which page of the audit log to read, of one audit when AuditId is set, the newest first.</summary>
    public class AuditResponseResource
    {
        public int Skip { get; set; }
        public int PageSize { get; set; } = 10;
        public Guid? AuditId { get; set; }
    }
}
