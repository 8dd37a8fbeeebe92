/*
 * Carries risks with their reviews and controls as nested lists, plus names beside the ids for
 * category, assignee and creator. A risk holds Likelihood, Severity and a RiskScore alongside a
 * text RiskLevel, and each review holds its own Likelihood, Impact, score and level. RiskLogDto
 * reuses every RiskDto field and adds RiskId and a LogStatus, so a log row reads like the risk it
 * copies.
 */
using QualityManagement.Data.Entities;
using QualityManagement.Data.Entities.RiskManagment;

namespace QualityManagement.Data.Dto.RiskManagement
{
    public class RiskDto
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public RiskStatusEnum Status { get; set; }
        public int Likelihood { get; set; }
        public int Severity { get; set; }
        /// <summary>
        /// RiskScore is a stored int in its own right; nothing here works it out from Likelihood
        /// and Severity.
        /// </summary>
        public int RiskScore { get; set; }
        public string? RiskLevel { get; set; }
        public Guid RiskCategoryId { get; set; }
        public string RiskCategoryName { get; set; }
        public Guid AssignedToId { get; set; }
        public string AssignedToName { get; set; }
        public Guid CreatedBy { get; set; }
        public string CreatedByName { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<RiskReviewDto> RiskReviews { get; set; }
        public List<RiskControlDto> RiskControls { get; set; }
    }

    public class RiskLogDto : RiskDto
    {
        /// <summary>
        /// RiskId sits beside the inherited Id, so a log row carries two ids.
        /// </summary>
        public Guid RiskId { get; set; }
        public LogStatus LogStatus { get; set; }
    }

    public class RiskCategoryDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
    }

    public class RiskControlDto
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
        /// <summary>
        /// ResponsibleBy nests a whole UserDto, whereas RiskDto gives only names for its users.
        /// </summary>
        public UserDto ResponsibleBy { get; set; }
    }

    public class RiskReviewDto
    {
        public Guid Id { get; set; }
        public Guid RiskId { get; set; }
        public Guid ReviewerId { get; set; }
        public UserDto Reviewer { get; set; }
        public int Likelihood { get; set; }
        public int Impact { get; set; }
        public int RiskScore { get; set; }
        public string? RiskLevel { get; set; }
        public DateTime ReviewDate { get; set; }
        public string? Comments { get; set; }
    }
}
