/*
 * Query parameters for risks and, through RiskLogResource, for risk log rows, which take every
 * risk filter and add the kind of change; Skip and PageSize default to 0 and 10, while OrderBy,
 * unlike in AuditResource, has no default.
 */
using QualityManagement.Data.Entities;
using QualityManagement.Data.Entities.RiskManagment;

namespace QualityManagement.Data.Resources
{
    /// <summary>A page of risks, its order and what they are filtered by.</summary>
    public class RiskResource
    {
        public int Skip { get; set; } = 0;
        public int PageSize { get; set; } = 10;
        public string? OrderBy { get; set; }
        public string? Title { get; set; }
        public string? Description { get; set; }
        public Guid? RiskCategoryId { get; set; }
        public Guid? AssignedToId { get; set; }
        public Guid? CreatedBy { get; set; }
        public int? RiskScore { get; set; }
        public string? RiskLevel { get; set; }
        public RiskStatusEnum? Status { get; set; }
        public DateTime? CreatedFromDate { get; set; }
        public DateTime? CreatedToDate { get; set; }
    }

    public class RiskLogResource : RiskResource
    {
        public LogStatus? LogStatus { get; set; }
    }
}
