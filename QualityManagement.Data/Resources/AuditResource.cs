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
}
