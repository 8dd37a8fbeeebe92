/*
 * Repository for DailyReminder entities. It adds nothing to the generic repository over the QMS
 * unit of work.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class DailyReminderRepository : GenericRepository<DailyReminder, QMSDbContext>, IDailyReminderRepository
    {
        public DailyReminderRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
