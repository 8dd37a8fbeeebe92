namespace QualityManagement.Common.GenericRepository
{
    /// <summary>The entity properties that a sort key of a DTO sorts on.</summary>
    public class PropertyMappingValue
    {
        public PropertyMappingValue(IEnumerable<string> destinationProperties)
        {
            DestinationProperties = destinationProperties;
        }

        public IEnumerable<string> DestinationProperties { get; }
    }

    public interface IPropertyMappingService
    {
        Dictionary<string, PropertyMappingValue> GetPropertyMapping<TSource, TDestination>();
    }

    /// <summary>
    /// Maps the sort keys of a list's DTO to its entity: each DTO property sorts on the entity
    /// property of the same name (any case); a DTO property that the entity lacks has no mapping.
    /// </summary>
    public class PropertyMappingService : IPropertyMappingService
    {
        public Dictionary<string, PropertyMappingValue> GetPropertyMapping<TSource, TDestination>()
        {
            var destinationProperties = typeof(TDestination).GetProperties().Select(p => p.Name).ToHashSet();
            return typeof(TSource).GetProperties()
                .Where(p => destinationProperties.Contains(p.Name))
                .ToDictionary(p => p.Name, p => new PropertyMappingValue(new[] { p.Name }), StringComparer.OrdinalIgnoreCase);
        }
    }
}
