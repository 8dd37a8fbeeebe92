using System.Linq.Dynamic.Core;

namespace QualityManagement.Common.GenericRepository
{
    public static class QueryableExtensions
    {
        /// <summary>
        /// Sorts by orderBy, a list such as "title desc, createdDate": each key is looked up in the
        /// mapping and sorts on its entity properties; a key with no mapping is left out.
        /// </summary>
        public static IQueryable<T> ApplySort<T>(this IQueryable<T> source, string orderBy,
            Dictionary<string, PropertyMappingValue> mappingDictionary)
        {
            if (string.IsNullOrWhiteSpace(orderBy))
                return source;

            var clauses = new List<string>();
            foreach (var clause in orderBy.Split(','))
            {
                var parts = clause.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0 || !mappingDictionary.TryGetValue(parts[0], out var mapping))
                    continue;
                var direction = parts.Length > 1 && parts[1].Equals("desc", StringComparison.OrdinalIgnoreCase)
                    ? " descending" : " ascending";
                clauses.AddRange(mapping.DestinationProperties.Select(p => p + direction));
            }
            return clauses.Count == 0 ? source : source.OrderBy(string.Join(", ", clauses));
        }
    }
}
