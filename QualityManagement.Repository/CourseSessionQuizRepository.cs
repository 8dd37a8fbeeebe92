/*
 * Gives data access to CourseSessionQuiz entities through the shared generic repository, with the
 * unit of work supplying QMSDbContext. It adds no members of its own.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class CourseSessionQuizRepository : GenericRepository<CourseSessionQuiz, QMSDbContext>, ICourseSessionQuizRepository
    {
        public CourseSessionQuizRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
