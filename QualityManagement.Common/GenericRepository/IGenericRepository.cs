/*
 * Declares the generic data-access contract for one entity class. Reads return IQueryable, so
 * callers can add filters, includes or ApplySort before the query runs. Lookups by id take a Guid
 * key, and writes take entities or ids.
 */
using System.Linq.Expressions;

namespace QualityManagement.Common.GenericRepository
{
    public interface IGenericRepository<TEntity> where TEntity : class
    {
        IQueryable<TEntity> All { get; }
        IQueryable<TEntity> AllIncluding(params Expression<Func<TEntity, object>>[] includeProperties);
        IQueryable<TEntity> FindBy(Expression<Func<TEntity, bool>> predicate);
        TEntity Find(Guid id);
        Task<TEntity> FindAsync(Guid id);
        void Add(TEntity entity);
        void AddRange(IEnumerable<TEntity> entities);
        void Update(TEntity entity);
        void UpdateRange(IEnumerable<TEntity> entities);
        void Remove(TEntity entity);
        void Delete(Guid id);
        void Delete(TEntity entity);
        void RemoveRange(IEnumerable<TEntity> entities);
    }
}
