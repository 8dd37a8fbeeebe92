/*
 * An entity whose only member is its Guid key Id.
 */
namespace QualityManagement.Data.Entities
{
    public class AIPromptTemplate
    {
        public Guid Id { get; set; }
    }
}
