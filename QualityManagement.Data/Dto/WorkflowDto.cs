/*
 * A workflow as callers see it: id, name and optional description.
 */
namespace QualityManagement.Data.Dto
{
    public class WorkflowDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
    }
}
