/*
 * Provides repository access to ArchiveRetention entities in QMSDbContext, relying entirely on the
 * generic base class for behaviour.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class ArchiveRetentionRepository : GenericRepository<ArchiveRetention, QMSDbContext>, IArchiveRetentionRepository
{
    /// <summary>
    /// Passes the injected unit of work unchanged to the base.
    /// </summary>
    public ArchiveRetentionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
