/*
 * Lists course assignments. Starting from All, optional employee and course filters narrow the
 * rows, and a projection adds course details, the employee name and session counts.
 * PagedList.Create then pages the result.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class EmployeeCourseRepository : GenericRepository<EmployeeCourse, QMSDbContext>, IEmployeeCourseRepository
    {
        public EmployeeCourseRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        /// <summary>The assigned courses of an employee and/or of a course; a PageSize of 0 gives every row.</summary>
        public async Task<PagedList<EmployeeCourseDto>> GetAssignedEmployeeCourses(AssignedEmployeeCourseResource resource)
        {
            var collection = All;
            // Either filter, both or neither may be set; with neither, every assignment is listed.
            if (resource.UserId.HasValue)
            {
                collection = collection.Where(c => c.EmployeeId == resource.UserId);
            }
            if (resource.CourseId.HasValue)
            {
                collection = collection.Where(c => c.CourseId == resource.CourseId);
            }
            // Rows are sorted by course title, then by employee first name. EmployeeName joins
            // first and last name with a space. TotalSessionCount counts all sessions of the
            // course, while TotalCompletedSessionCount counts only this employee's passed ones,
            // e.g. 5 and 3.
            var dtos = collection.OrderBy(c => c.Course.Title).ThenBy(c => c.Employee.FirstName).Select(c => new EmployeeCourseDto
            {
                Id = c.Id,
                EmployeeId = c.EmployeeId,
                EmployeeName = c.Employee.FirstName + " " + c.Employee.LastName,
                CourseId = c.CourseId,
                Course = new CourseDto { Id = c.Course.Id, Title = c.Course.Title, Description = c.Course.Description, CourseStatus = c.Course.CourseStatus },
                Status = c.Status,
                Link = c.Link,
                CompletedDate = c.CompletedDate,
                TotalSessionCount = c.Course.CourseSessions.Count,
                TotalCompletedSessionCount = c.EmployeeCourseSessions.Count(s => s.IsPassed)
            });
            // int.MaxValue is what turns a zero page size into no limit for Take; Skip still
            // applies.
            return await PagedList<EmployeeCourseDto>.Create(dtos, resource.Skip, resource.PageSize == 0 ? int.MaxValue : resource.PageSize);
        }
    }
}
