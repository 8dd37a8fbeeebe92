/*
 * Holds one EF Core DbContext, given to the constructor, and commits its work. SaveAsync forwards
 * to SaveChangesAsync, so changes the context tracks stay unsaved until it is called, and
 * cancelling the token cancels the save.
 */
using Microsoft.EntityFrameworkCore;

namespace QualityManagement.Common.UnitOfWork
{
    public interface IUnitOfWork<TContext> where TContext : DbContext
    {
        TContext Context { get; }
        Task<int> SaveAsync(CancellationToken cancellationToken = default);
    }

    public class UnitOfWork<TContext> : IUnitOfWork<TContext> where TContext : DbContext
    {
        public UnitOfWork(TContext context)
        {
            Context = context;
        }

        public TContext Context { get; }

        /// <summary>Saves the tracked changes; returns the number of rows written.</summary>
        public Task<int> SaveAsync(CancellationToken cancellationToken = default) => Context.SaveChangesAsync(cancellationToken);
    }
}
