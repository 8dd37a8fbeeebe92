/*
 * A page with its place in Order and its actions; each action names its page by PageId and has its
 * own Order.
 */
namespace QualityManagement.Data.Dto
{
    public class PageDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public List<ActionDto> Actions { get; set; }
    }

    public class ActionDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public Guid PageId { get; set; }
    }
}
