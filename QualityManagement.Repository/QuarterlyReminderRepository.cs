/*
 * Implements the QuarterlyReminder repository on the generic repository over QMSDbContext. The
 * constructor only passes the unit of work to the base, which supplies every member.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class QuarterlyReminderRepository : GenericRepository<QuarterlyReminder, QMSDbContext>, IQuarterlyReminderRepository
    {
        public QuarterlyReminderRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
