/*
 * Provides the generic repository operations for EmployeeCourseSession rows, bound to the QMS
 * context through the unit of work, with no members of its own.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class EmployeeCourseSessionRepository : GenericRepository<EmployeeCourseSession, QMSDbContext>, IEmployeeCourseSessionRepository
    {
        public EmployeeCourseSessionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
