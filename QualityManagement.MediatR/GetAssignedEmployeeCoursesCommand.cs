/*
 * Requests over employees' course assignments. One passes an AssignedEmployeeCourseResource to the
 * employee-course repository and returns its PagedList as is. The other asks for status counts for
 * a single course.
 */
using MediatR;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAssignedEmployeeCoursesCommand : IRequest<PagedList<EmployeeCourseDto>>
    {
        public AssignedEmployeeCourseResource AssignedEmployeeCourseResource { get; set; }
    }

    public class GetAssignedEmployeeCoursesCommandHandler(IEmployeeCourseRepository employeeCourseRepository)
        : IRequestHandler<GetAssignedEmployeeCoursesCommand, PagedList<EmployeeCourseDto>>
    {
        /// <summary>
        /// The resource is passed through unchanged; paging and filtering are left to
        /// GetAssignedEmployeeCourses.
        /// </summary>
        public async Task<PagedList<EmployeeCourseDto>> Handle(GetAssignedEmployeeCoursesCommand request, CancellationToken cancellationToken) =>
            await employeeCourseRepository.GetAssignedEmployeeCourses(request.AssignedEmployeeCourseResource);
    }

    /// <summary>
    /// Request for per-status counts of the employees assigned to the course with CourseId.
    /// </summary>
    public class GetAssignedEmployeeCoursesStatusCountCommand : IRequest<ServiceResponse<CoursesStatusCountDto>>
    {
        public Guid CourseId { get; set; }
    }
}
