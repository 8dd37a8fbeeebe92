/*
 * Provides the generic repository operations for EmployeeCourseSessionQuiz rows, bound to the QMS
 * context through the unit of work, with no members of its own.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class EmployeeCourseSessionQuizRepository : GenericRepository<EmployeeCourseSessionQuiz, QMSDbContext>, IEmployeeCourseSessionQuizRepository
    {
        public EmployeeCourseSessionQuizRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
