/*
 * Defines a menu tree: modules hold pages and pages hold actions, each with an Order for sorting.
 */
namespace QualityManagement.Data
{
    public class Module
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public List<Page> Pages { get; set; } = new();
    }

    public class Page
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public Guid? ModuleId { get; set; }
        public List<Action> Actions { get; set; } = new();
    }

    /// <summary>
    /// Within this namespace, Action names this class rather than the System.Action delegate.
    /// </summary>
    public class Action
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public Guid PageId { get; set; }
    }
}
