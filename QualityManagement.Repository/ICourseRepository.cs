/*
 * Repository contract for Course entities, adding a paged course query driven by a CourseResource.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;
using QualityManagement.Data.Resources;

namespace QualityManagement.Repository
{
    public interface ICourseRepository : IGenericRepository<Course>
    {
        Task<CourseList> GetCourses(CourseResource courseResource);
    }
}
