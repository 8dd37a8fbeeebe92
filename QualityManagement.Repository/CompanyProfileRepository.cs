/*
 * Gives data access to CompanyProfile entities through the QMSDbContext unit of work, adding
 * nothing beyond the generic repository.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class CompanyProfileRepository : GenericRepository<CompanyProfile, QMSDbContext>,
    ICompanyProfileRepository
{
    public CompanyProfileRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
