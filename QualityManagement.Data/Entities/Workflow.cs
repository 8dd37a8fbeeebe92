namespace QualityManagement.Data
{
    /// <summary>
    /// A workflow that documents go through; IsWorkflowSetup once its steps and transitions are set.
    /// </summary>
    public class Workflow
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
        public bool IsWorkflowSetup { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<WorkflowStep> WorkflowSteps { get; set; }
        public List<WorkflowTransition> WorkflowTransitions { get; set; }
    }

    public class WorkflowStep
    {
        public Guid Id { get; set; }
        public Guid WorkflowId { get; set; }
        public string StepName { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
    }

    /// <summary>
    /// A transition of a workflow; the first one may ask for a new document version to be uploaded.
    /// </summary>
    public class WorkflowTransition
    {
        public Guid Id { get; set; }
        public Guid WorkflowId { get; set; }
        public bool IsFirstTransaction { get; set; }
        public bool IsUploadDocumentVersion { get; set; }
    }
}
