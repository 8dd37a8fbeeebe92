/*
 * Repositories for CAPA request logs, actions, attachments and attachment chunks on the shared
 * generic repository. Only the log repository adds a query. It can narrow the rows to one request,
 * resolves each row's creator name from the users table, orders the rows newest first, and passes
 * the projection to PagedList.Create before copying the page into a CapaRequestLogList.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using Microsoft.EntityFrameworkCore;

namespace QualityManagement.Repository
{
    public class CapaRequestLogRepository : GenericRepository<CapaRequestLog, QMSDbContext>, ICapaRequestLogRepository
    {
        public CapaRequestLogRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        /// <summary>One page of the log rows, of one CAPA request when CapaRequestId is set, the newest first.</summary>
        public async Task<CapaRequestLogList> GetCapaRequestLog(CapaRequestLogResource resource)
        {
            var q = All;
            if (resource.CapaRequestId != null)
                q = q.Where(c => c.CapaRequestId == resource.CapaRequestId);
            // IgnoreQueryFilters lets the creator name resolve even for users that the context's
            // global filters would hide.
            var users = Context.Users.IgnoreQueryFilters();
            // Sorting happens before Select, so PagedList.Create pages a query that is already
            // ordered. CreatedByName stays null when no user has the CreatedBy id.
            var rows = q.OrderByDescending(c => c.CreatedDate).Select(c => new CapaRequestLogDto
            {
                Id = c.Id,
                CapaRequestId = c.CapaRequestId,
                ReferenceNo = c.ReferenceNo,
                Title = c.Title,
                CapaRequestStatus = c.CapaRequestStatus,
                Priority = c.Priority,
                LogStatus = c.LogStatus,
                CreatedByName = users.Where(u => u.Id == c.CreatedBy).Select(u => u.FirstName + " " + u.LastName).FirstOrDefault(),
                CreatedDate = c.CreatedDate
            });
            // Skip is a row offset and is passed straight to PagedList.Create along with PageSize.
            return new CapaRequestLogList(await PagedList<CapaRequestLogDto>.Create(rows, resource.Skip, resource.PageSize));
        }
    }

    /// <summary>
    /// The action, attachment and chunk repositories declare no members of their own beyond the
    /// constructor.
    /// </summary>
    public class CapaActionRepository : GenericRepository<CapaAction, QMSDbContext>, ICapaActionRepository
    {
        public CapaActionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class CapaAttachmentRepository : GenericRepository<CapaAttachment, QMSDbContext>, ICapaAttachmentRepository
    {
        public CapaAttachmentRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class CapaAttachmentChunkRepository : GenericRepository<CapaAttachmentChunk, QMSDbContext>, ICapaAttachmentChunkRepository
    {
        public CapaAttachmentChunkRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
