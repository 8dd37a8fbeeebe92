/*
 * An entity with only a Guid Id, declared in QualityManagement.Data rather than in its Entities
 * namespace.
 */
namespace QualityManagement.Data
{
    public class AllowFileExtension
    {
        public Guid Id { get; set; }
    }
}
