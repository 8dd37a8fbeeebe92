/*
 * Gives data access to CourseSessionMedia entities through the shared generic repository, with the
 * unit of work supplying QMSDbContext. It adds no members of its own.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class CourseSessionMediaRepository : GenericRepository<CourseSessionMedia, QMSDbContext>, ICourseSessionMediaRepository
    {
        public CourseSessionMediaRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
