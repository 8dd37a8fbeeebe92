/*
 * Shapes of workflow data: the named steps of a workflow, a caller's step edits, an instance
 * running a workflow over a document, a summary of an instance under way with workflow and
 * document names, and a diagram view pairing an instance with its workflow's steps.
 */
namespace QualityManagement.Data.Dto
{
    public class WorkflowStepDto
    {
        public Guid Id { get; set; }
        public Guid WorkflowId { get; set; }
        public string StepName { get; set; }
        /// <summary>
        /// CreatedAt appears on this read shape only; WorkflowStepDataDto leaves it out.
        /// </summary>
        public DateTime CreatedAt { get; set; }
    }

    /// <summary>A step as a caller sends it to add or rename steps.</summary>
    public class WorkflowStepDataDto
    {
        public Guid Id { get; set; }
        public Guid WorkflowId { get; set; }
        public string StepName { get; set; }
    }

    public class WorkflowInstanceDto
    {
        public Guid Id { get; set; }
        public Guid WorkflowId { get; set; }
        public Guid DocumentId { get; set; }
        public WorkflowInstanceStatus Status { get; set; }
        /// <summary>
        /// UpdatedAt is nullable, so an instance that was never updated has no value.
        /// </summary>
        public DateTime? UpdatedAt { get; set; }
    }

    /// <summary>A workflow instance that is under way (GetCurrentWorkflowsInstanceQuery).</summary>
    public class CurrentWorkflowDataDto
    {
        public Guid Id { get; set; }
        public Guid WorkflowId { get; set; }
        public string WorkflowName { get; set; }
        public Guid DocumentId { get; set; }
        public string DocumentName { get; set; }
        public DateTime? UpdatedAt { get; set; }
    }

    /// <summary>The diagram of a workflow instance (GetVisualWorkflowInstanceCommand).</summary>
    public class VisualWorkflow
    {
        public Guid WorkflowInstanceId { get; set; }
        public string WorkflowName { get; set; }
        public WorkflowInstanceStatus Status { get; set; }
        /// <summary>
        /// The diagram reuses WorkflowStepDto, so each step also carries its creation time.
        /// </summary>
        public List<WorkflowStepDto> WorkflowSteps { get; set; }
    }
}
