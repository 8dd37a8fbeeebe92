/*
 * Implements the repository for non-conformance response attachment chunks on the generic
 * repository over QMSDbContext. The constructor only passes the unit of work to the base, which
 * supplies every member.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class NonConformanceResponseAttachmentChunkRepository : GenericRepository<NonConformanceRespAttachmentChunk, QMSDbContext>, INonConformanceResponseAttachmentChunkRepository
    {
        public NonConformanceResponseAttachmentChunkRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
