/*
 * Holds the records of work done on a complaint: comments, investigations, root causes and
 * actions, each tied to its complaint by ComplaintId. Actions use ComplaintActionStatusEnum, while
 * investigations reuse the complaint's own ComplaintStatusEnum.
 */
namespace QualityManagement.Data.Entities
{
    public class ComplaintComment
    {
        public Guid Id { get; set; }
        public Guid ComplaintId { get; set; }
        public string CommentText { get; set; }
        public DateTime CommentedAt { get; set; }
        public Guid CommentedById { get; set; }
        public User CommentedBy { get; set; }
    }

    public class ComplaintInvestigation
    {
        public Guid Id { get; set; }
        public Guid ComplaintId { get; set; }
        public Guid InvestigatorId { get; set; }
        public string Findings { get; set; }
        public string Recommendations { get; set; }
        /// <summary>
        /// Uses the complaint status enum, so unlike an action it can also take Draft.
        /// </summary>
        public ComplaintStatusEnum Status { get; set; }
        /// <summary>
        /// Nullable, so an investigation may have no follow-up date.
        /// </summary>
        public DateTime? FollowUpDate { get; set; }
        public bool ActionRequired { get; set; }
    }

    public class ComplaintRootCause
    {
        public Guid Id { get; set; }
        public Guid ComplaintId { get; set; }
        public string? Description { get; set; }
        public Guid CreatedById { get; set; }
        public User CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>
    /// An action taken on a complaint by a responsible user; CompletedDate is set when it is closed.
    /// </summary>
    public class ComplaintAction
    {
        public Guid Id { get; set; }
        public Guid ComplaintId { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// A null value leaves the action without a responsible user.
        /// </summary>
        public Guid? ResponsibleId { get; set; }
        public User Responsible { get; set; }
        public DateTime? DueDate { get; set; }
        public ComplaintActionStatusEnum Status { get; set; }
        public DateTime? CompletedDate { get; set; }
    }
}
