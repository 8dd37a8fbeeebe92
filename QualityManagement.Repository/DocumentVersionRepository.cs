/*
 * Queries and changes the DocumentVersion rows of one document through the unit of work's
 * QMSDbContext. Callers can count a document's versions, clear the current-version flag on the
 * version that holds it, and attach a version built outside the context so that it is treated as
 * modified.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace QualityManagement.Repository
{
    public class DocumentVersionRepository : GenericRepository<DocumentVersion, QMSDbContext>, IDocumentVersionRepository
    {
        public DocumentVersionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        public Task<int> GetDocumentVersionCount(Guid documentId)
        {
            return All.Where(c => c.DocumentId == documentId)
            .CountAsync();
        }

        public async Task UpdateCurrentVersion(Guid documentId)
        {
            // Only the first matching row is cleared. When no row is marked current, the method
            // returns without updating anything.
            var data = await All.Where(c => c.DocumentId == documentId && c.IsCurrentVersion==true).FirstOrDefaultAsync();
            if (data == null)
            {
                return;
            }
            
            data.IsCurrentVersion = false;

            Update(data);
        }

        public void UpdateDetachedAndAttached(DocumentVersion entity)
        {
            var local = _uow.Context.DocumentVersions.Local
                        .FirstOrDefault(d => d.Id == entity.Id);

            if (local != null)
            {
                // EF Core refuses to track two instances with the same key, so a tracked copy with
                // this Id is detached before Attach.
                _uow.Context.Entry(local).State = EntityState.Detached;
            }

            _uow.Context.Attach(entity);
            // Modified marks every property as changed, so all columns are written, not just the
            // edited ones.
            _uow.Context.Entry(entity).State = EntityState.Modified;
        }


    }
}
