using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;

namespace QualityManagement.Common.GenericRepository
{
    public class GenericRepository<TEntity, TContext> : IGenericRepository<TEntity>
        where TEntity : class
        where TContext : DbContext
    {
        protected readonly TContext Context;
        protected readonly DbSet<TEntity> DbSet;

        public GenericRepository(IUnitOfWork<TContext> uow)
        {
            Context = uow.Context;
            DbSet = Context.Set<TEntity>();
        }

        public IQueryable<TEntity> All => DbSet;

        public IQueryable<TEntity> AllIncluding(params Expression<Func<TEntity, object>>[] includeProperties) =>
            includeProperties.Aggregate((IQueryable<TEntity>)DbSet, (query, include) => query.Include(include));

        public IQueryable<TEntity> FindBy(Expression<Func<TEntity, bool>> predicate) => DbSet.Where(predicate);

        public TEntity Find(Guid id) => DbSet.Find(id);

        public async Task<TEntity> FindAsync(Guid id) => await DbSet.FindAsync(id);

        public void Add(TEntity entity) => DbSet.Add(entity);

        public void AddRange(IEnumerable<TEntity> entities) => DbSet.AddRange(entities);

        public void Update(TEntity entity) => DbSet.Update(entity);

        public void UpdateRange(IEnumerable<TEntity> entities) => DbSet.UpdateRange(entities);

        public void Remove(TEntity entity) => DbSet.Remove(entity);

        public void Delete(Guid id) => DbSet.Remove(Find(id));

        public void Delete(TEntity entity) => DbSet.Remove(entity);

        public void RemoveRange(IEnumerable<TEntity> entities) => DbSet.RemoveRange(entities);
    }
}
