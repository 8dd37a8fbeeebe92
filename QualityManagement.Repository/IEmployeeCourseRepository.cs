/*
 * Adds to the generic employee-course contract one query that returns a page of assigned courses
 * as EmployeeCourseDto rows.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;

namespace QualityManagement.Repository
{
    public interface IEmployeeCourseRepository : IGenericRepository<EmployeeCourse>
    {
        Task<PagedList<EmployeeCourseDto>> GetAssignedEmployeeCourses(AssignedEmployeeCourseResource resource);
    }
}
