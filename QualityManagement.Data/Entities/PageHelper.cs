/*
 * Holds a page help entry: a code, a name and an optional description.
 */
namespace QualityManagement.Data
{
    public class PageHelper
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
    }
}
