using QualityManagement.Data.Entities.RiskManagment;

namespace QualityManagement.Data.Entities
{
    /// <summary>
    /// A risk of a category, assigned to a user; RiskScore is Likelihood times Severity and
    /// RiskLevel the matrix level that holds it.
    /// </summary>
    public class Risk
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public RiskStatusEnum Status { get; set; }
        public int Likelihood { get; set; }
        public int Severity { get; set; }
        public int RiskScore { get; set; }
        public string? RiskLevel { get; set; }
        public Guid RiskCategoryId { get; set; }
        public RiskCategory RiskCategory { get; set; }
        public Guid AssignedToId { get; set; }
        public User AssignedTo { get; set; }
        public Guid CreatedBy { get; set; }
        public User CreatedUser { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<RiskReview> RiskReviews { get; set; }
        public List<RiskControl> RiskControls { get; set; }
        public List<RiskAttachment> RiskAttachments { get; set; }
    }

    /// <summary>A copy of a risk as it stood after a change (LogStatus).</summary>
    public class RiskLog
    {
        public Guid Id { get; set; }
        public Guid RiskId { get; set; }
        public LogStatus LogStatus { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public RiskStatusEnum Status { get; set; }
        public int Likelihood { get; set; }
        public int Severity { get; set; }
        public int RiskScore { get; set; }
        public string? RiskLevel { get; set; }
        public Guid RiskCategoryId { get; set; }
        public RiskCategory RiskCategory { get; set; }
        public Guid AssignedToId { get; set; }
        public User AssignedTo { get; set; }
        public Guid CreatedBy { get; set; }
        public User CreatedByUser { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class RiskCategory
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
    }

    /// <summary>
    /// A measure against a risk, with the user responsible for it.
    /// </summary>
    public class RiskControl
    {
        public Guid Id { get; set; }
        public Guid RiskId { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public ControlTypeEnum ControlType { get; set; }
        public DateTime ImplementationDate { get; set; }
        public DateTime? ReviewDate { get; set; }
        public RiskStatusEnum Status { get; set; }
        public EffectivenessEnum Effectiveness { get; set; }
        public Guid ResponsibleId { get; set; }
        public User ResponsibleBy { get; set; }
    }

    /// <summary>
    /// A reviewer's assessment of a risk; RiskScore is Likelihood times Impact.
    /// </summary>
    public class RiskReview
    {
        public Guid Id { get; set; }
        public Guid RiskId { get; set; }
        public Guid ReviewerId { get; set; }
        public User Reviewer { get; set; }
        public int Likelihood { get; set; }
        public int Impact { get; set; }
        public int RiskScore { get; set; }
        public string? RiskLevel { get; set; }
        public DateTime ReviewDate { get; set; }
        public string? Comments { get; set; }
    }

    /// <summary>
    /// A level of the risk matrix: the scores from ScoreMin to ScoreMax, both included.
    /// </summary>
    public class RiskMatrixLevel
    {
        public Guid Id { get; set; }
        public int ScoreMin { get; set; }
        public int ScoreMax { get; set; }
        public string RiskLevel { get; set; }
    }
}
