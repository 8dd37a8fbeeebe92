/*
 * Implements the PageHelper repository on the generic repository over QMSDbContext. The
 * constructor only passes the unit of work to the base.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class PageHelperRepository : GenericRepository<PageHelper, QMSDbContext>,
    IPageHelperRepository
{
    public PageHelperRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
