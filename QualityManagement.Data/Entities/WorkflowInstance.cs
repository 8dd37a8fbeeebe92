/*
 * EF Core stores Status as its number by default, so Active and Cancelled must keep the values 0
 * and 1 once rows exist.
 */
namespace QualityManagement.Data
{
    /// <summary>
    /// A workflow run on a document.
    /// </summary>
    public class WorkflowInstance
    {
        public Guid Id { get; set; }
        public Guid WorkflowId { get; set; }
        public Guid DocumentId { get; set; }
        public WorkflowInstanceStatus Status { get; set; }
        public DateTime? UpdatedAt { get; set; }
    }

    public enum WorkflowInstanceStatus
    {
        Active = 0,
        Cancelled = 1
    }
}
