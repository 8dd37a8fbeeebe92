/*
 * Holds a department's name and an optional description.
 */
namespace QualityManagement.Data
{
    public class Department
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
    }
}
