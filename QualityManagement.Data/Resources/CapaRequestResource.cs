using QualityManagement.Data.Entities;

namespace QualityManagement.Data.Resources
{
    /// <summary>Which page of the CAPA requests to read, sorted by OrderBy, and the filters.</summary>
    public class CapaRequestResource
    {
        public int Skip { get; set; }
        public int PageSize { get; set; } = 10;
        public string OrderBy { get; set; } = "CreatedDate desc";
        public string? ReferenceNo { get; set; }
        public string? Title { get; set; }
        public Guid? RaisedById { get; set; }
        public Guid? AuditId { get; set; }
        public Guid? NonConformanceId { get; set; }
        public CapaRequestPriority? Priority { get; set; }
        public CapaRequestStatus? CapaRequestStatus { get; set; }
        public DateTime? DueStartDate { get; set; }
        public DateTime? DueEndDate { get; set; }
    }

    /// <summary>Which page of the CAPA request log to read, the newest first.</summary>
    public class CapaRequestLogResource
    {
        public int Skip { get; set; }
        public int PageSize { get; set; } = 10;
        public Guid? CapaRequestId { get; set; }
    }
}
