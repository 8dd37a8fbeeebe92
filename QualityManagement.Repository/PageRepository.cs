/*
 * Implements the Page repository on the generic repository over QMSDbContext. The constructor only
 * passes the unit of work to the base.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class PageRepository : GenericRepository<Page, QMSDbContext>,
    IPageRepository
{
    public PageRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
