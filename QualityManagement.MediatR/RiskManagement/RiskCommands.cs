/*
 * MediatR request types for risks, their controls and their reviews. Each type carries only input
 * fields and names the ServiceResponse payload its handler returns.
 */
using MediatR;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Data.Entities.RiskManagment;
using QualityManagement.Helper;

namespace QualityManagement.MediatR.RiskManagement
{
    /// <summary>
    /// Fetches one risk by its Id.
    /// </summary>
    public class GetRiskCommand : IRequest<ServiceResponse<RiskDto>>
    {
        public Guid Id { get; set; }
    }

    /// <summary>The risks that the calling user is assigned to, reviews or holds a control of.</summary>
    public class GetAllAsignRiskCommand : IRequest<ServiceResponse<List<RiskDto>>>
    {
    }

    public class UpdateRiskCommand : IRequest<ServiceResponse<RiskDto>>
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public Guid RiskCategoryId { get; set; }
        public int Likelihood { get; set; }
        public int Severity { get; set; }
        public RiskStatusEnum Status { get; set; }
        public Guid AssignedToId { get; set; }
    }

    /// <summary>
    /// Deletes the risk with this Id; the payload only reports the outcome as a bool.
    /// </summary>
    public class DeleteRiskCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }

    public class AddRiskControlCommand : IRequest<ServiceResponse<RiskControlDto>>
    {
        public string Title { get; set; }
        public string? Description { get; set; }
        public Guid RiskId { get; set; }
        public ControlTypeEnum ControlType { get; set; }
        public DateTime ImplementationDate { get; set; }
        /// <summary>
        /// Nullable; the add handler uses the current UTC time when no value is given.
        /// </summary>
        public DateTime? ReviewDate { get; set; }
        /// <summary>
        /// Closed or Accepted can also set the parent risk to the same status, but only when none
        /// of the risk's saved controls is still Inprogress, Open or UnderReiview.
        /// </summary>
        public RiskStatusEnum Status { get; set; }
        /// <summary>
        /// This user gets the assignment e-mail and the notification queued when the control is
        /// added.
        /// </summary>
        public Guid ResponsibleId { get; set; }
        public EffectivenessEnum Effectiveness { get; set; }
    }

    public class AddRiskReviewCommand : IRequest<ServiceResponse<RiskReviewDto>>
    {
        public Guid RiskId { get; set; }
        public Guid? ReviewerId { get; set; }
        public int Likelihood { get; set; }
        public int Impact { get; set; }
        public DateTime ReviewDate { get; set; }
        public string? Comments { get; set; }
    }

    public class UpdateRiskReviewCommand : IRequest<ServiceResponse<RiskReviewDto>>
    {
        /// <summary>
        /// Id of the review to change; RiskId is sent alongside it.
        /// </summary>
        public Guid Id { get; set; }
        public Guid RiskId { get; set; }
        public Guid? ReviewerId { get; set; }
        public int Likelihood { get; set; }
        public int Impact { get; set; }
        public DateTime ReviewDate { get; set; }
        public string? Comments { get; set; }
    }

    public class GetAllRiskReviewCommand : IRequest<ServiceResponse<List<RiskReviewDto>>>
    {
        public Guid RiskId { get; set; }
    }
}
