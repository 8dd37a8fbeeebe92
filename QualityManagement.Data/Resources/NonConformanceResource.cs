using QualityManagement.Data.Entities;

namespace QualityManagement.Data.Resources
{
    /// <summary>Which page of the non-conformances to read, sorted by OrderBy, and the filters.</summary>
    public class NonConformanceResource
    {
        public int Skip { get; set; }
        public int PageSize { get; set; } = 10;
        public string OrderBy { get; set; } = "CreatedDate desc";
        public string? NCNumber { get; set; }
        public string? Title { get; set; }
        public Guid? DepartmentId { get; set; }
        public Guid? AuditId { get; set; }
        public NonConformanceSeverity? Severity { get; set; }
        public NonConformanceStatus? Status { get; set; }
    }

    /// <summary>Which page of the non-conformance log to read, the newest first.</summary>
    public class NonConformanceLogResource
    {
        public int Skip { get; set; }
        public int PageSize { get; set; } = 10;
        public Guid? NonConformanceId { get; set; }
    }
}
