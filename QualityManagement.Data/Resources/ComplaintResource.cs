using QualityManagement.Data.Entities;

namespace QualityManagement.Data.Resources
{
    /// <summary>A page of complaints, its sort order and what they are filtered by.</summary>
    public class ComplaintResource
    {
        public int Skip { get; set; } = 0;
        public int PageSize { get; set; } = 10;
        public string OrderBy { get; set; } = "ComplaintDate desc";
        public string? Title { get; set; }
        public string? ComplaintNo { get; set; }
        public string? Description { get; set; }
        public string? ResolutionSummary { get; set; }
        public Guid? AssignedToId { get; set; }
        public Guid? ComplaintTypeId { get; set; }
        public ComplaintPriorityEnum? Priority { get; set; }
        public ReportedByEnum? ReportedBy { get; set; }
        public ComplaintStatusEnum? Status { get; set; }
        public DateTime? ComplaintStartDate { get; set; }
        public DateTime? ComplaintEndDate { get; set; }
    }

    /// <summary>A page of complaint log rows, filtered as complaints are and by what happened.</summary>
    public class ComplaintLogResource : ComplaintResource
    {
        public LogStatus? LogStatus { get; set; }
    }
}
