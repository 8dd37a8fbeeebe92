/*
 * Works on workflow instances through the generic repository. It adds a bulk cancel covering every
 * document in the given folders.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class WorkflowInstanceRepository : GenericRepository<WorkflowInstance, QMSDbContext>, IWorkflowInstanceRepository
    {
        public WorkflowInstanceRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        /// <summary>
        /// Marks cancelled the active workflow instances of the documents in these folders; the
        /// caller saves.
        /// </summary>
        public async Task CancelWorkflowInstancesByCategoryAsync(List<Guid> categoryIds)
        {
            // This is left as a query, not a list, so it is composed into the next query as a
            // subquery and both run in one round trip.
            var documentIds = Context.Set<Document>().Where(d => categoryIds.Contains(d.CategoryId)).Select(d => d.Id);
            var instances = await DbSet.Where(c => c.Status == WorkflowInstanceStatus.Active && documentIds.Contains(c.DocumentId)).ToListAsync();
            // The loaded entities are tracked, so these changes are written when the unit of work
            // is saved. An empty folder list matches nothing, and nothing changes.
            foreach (var instance in instances)
            {
                instance.Status = WorkflowInstanceStatus.Cancelled;
                instance.UpdatedAt = DateTime.UtcNow;
            }
        }
    }
}
