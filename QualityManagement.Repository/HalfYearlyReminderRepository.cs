/*
 * Provides the generic repository operations for HalfYearlyReminder rows, bound to the QMS context
 * through the unit of work, with nothing added.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class HalfYearlyReminderRepository : GenericRepository<HalfYearlyReminder, QMSDbContext>, IHalfYearlyReminderRepository
    {
        public HalfYearlyReminderRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
