/*
 * Carries complaints and their comments, investigations, root causes and actions, along with
 * complaint types and log rows. A complaint has a ComplaintTypeId and an optional assignee, and
 * ComplaintTypeName and AsignToName are flat copies beside those ids. ComplaintLogDto inherits
 * every complaint field and adds the id of the complaint it copies and a LogStatus.
 */
using QualityManagement.Data.Entities;

namespace QualityManagement.Data.Dto
{
    public class ComplaintDto
    {
        public Guid Id { get; set; }
        public string ComplaintNo { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime ComplaintDate { get; set; }
        public ReportedByEnum ReportedBy { get; set; }
        /// <summary>
        /// AssignedToId is nullable, so a complaint may have no assignee. AsignToName is declared
        /// as a non-nullable string.
        /// </summary>
        public Guid? AssignedToId { get; set; }
        public string AsignToName { get; set; }
        public Guid ComplaintTypeId { get; set; }
        public string ComplaintTypeName { get; set; }
        public ComplaintPriorityEnum Priority { get; set; }
        public ComplaintStatusEnum Status { get; set; }
        public string? ResolutionSummary { get; set; }
    }

    public class ComplaintLogDto : ComplaintDto
    {
        /// <summary>
        /// Id, which is inherited, is the log row's key. ComplaintId is the complaint the row
        /// copies.
        /// </summary>
        public Guid ComplaintId { get; set; }
        public LogStatus LogStatus { get; set; }
    }

    public class ComplaintTypeDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
    }

    public class ComplaintCommentDto
    {
        public Guid Id { get; set; }
        public Guid ComplaintId { get; set; }
        public string CommentText { get; set; }
        public DateTime CommentedAt { get; set; }
        public Guid CommentedById { get; set; }
        public string CommentedByName { get; set; }
    }

    public class ComplaintInvestigationDto
    {
        public Guid Id { get; set; }
        public Guid ComplaintId { get; set; }
        public Guid InvestigatorId { get; set; }
        public string Findings { get; set; }
        public string Recommendations { get; set; }
        public ComplaintStatusEnum Status { get; set; }
        /// <summary>
        /// FollowUpDate is nullable, so an investigation may have none. Status uses the same enum
        /// as the complaint.
        /// </summary>
        public DateTime? FollowUpDate { get; set; }
        public bool ActionRequired { get; set; }
    }

    public class ComplaintRootCauseDto
    {
        public Guid Id { get; set; }
        public Guid ComplaintId { get; set; }
        public string? Description { get; set; }
        public Guid CreatedById { get; set; }
        public string CreatedByName { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class ComplaintActionDto
    {
        public Guid Id { get; set; }
        public Guid ComplaintId { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// ResponsibleId and DueDate are nullable, and CompletedDate is null until it is set.
        /// </summary>
        public Guid? ResponsibleId { get; set; }
        public string ResponsibleName { get; set; }
        public DateTime? DueDate { get; set; }
        public ComplaintActionStatusEnum Status { get; set; }
        public DateTime? CompletedDate { get; set; }
    }
}
