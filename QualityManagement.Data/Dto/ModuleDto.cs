/*
 * A module with its place in Order and its pages, each page carrying its actions.
 */
namespace QualityManagement.Data.Dto
{
    public class ModuleDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public List<PageDto> Pages { get; set; }
    }
}
