/*
 * Gives data access to CapaRootCauseMethodology entities through the QMSDbContext unit of work,
 * adding nothing beyond the generic repository's members.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class CapaRootCauseMethodologyRepository : GenericRepository<CapaRootCauseMethodology, QMSDbContext>,
    ICapaRootCauseMethodologyRepository
{
    public CapaRootCauseMethodologyRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
