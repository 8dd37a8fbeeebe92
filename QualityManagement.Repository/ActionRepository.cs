/*
 * Gives repository access to Data.Action entities in QMSDbContext, with all behaviour coming from
 * the generic base class.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;


namespace QualityManagement.Repository
{
    public class ActionRepository : GenericRepository<Data.Action, QMSDbContext>, IActionRepository
    {
        /// <summary>
        /// Forwards the unit of work unchanged to the base.
        /// </summary>
        public ActionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
