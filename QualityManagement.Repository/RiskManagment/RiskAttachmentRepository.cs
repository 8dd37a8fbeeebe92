/*
 * Implements the repositories for risk attachment chunks and risk attachments on the generic
 * repository over QMSDbContext. Neither adds members; each constructor only passes the unit of
 * work to the base, which supplies all reads and writes.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository.RiskManagment
{
    public class RiskAttachmentChunkRepository : GenericRepository<RiskAttachmentChunk, QMSDbContext>, IRiskAttachmentChunkRepository
    {
        #region Constructor
        public RiskAttachmentChunkRepository(IUnitOfWork<QMSDbContext> _uow)
            : base(_uow)
        {
        }
        #endregion
    }

    public class RiskAttachmentRepository : GenericRepository<RiskAttachment, QMSDbContext>, IRiskAttachmentRepository
    {
        #region Constructor
        public RiskAttachmentRepository(IUnitOfWork<QMSDbContext> _uow) : base(_uow)
        {
        }
        #endregion
    }
}
