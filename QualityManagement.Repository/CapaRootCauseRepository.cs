/*
 * Gives data access to CapaRootCause entities through the QMSDbContext unit of work, adding
 * nothing beyond the generic repository.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class CapaRootCauseRepository : GenericRepository<CapaRootCause, QMSDbContext>,
    ICapaRootCauseRepository
{
    public CapaRootCauseRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
