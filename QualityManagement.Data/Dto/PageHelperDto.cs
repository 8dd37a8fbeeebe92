/*
 * A page's help entry: a code, a name and optional description text.
 */
namespace QualityManagement.Data.Dto
{
    public class PageHelperDto
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string? Description { get; set; }
    }
}
