/*
 * MediatR request to assign one course to a set of employees, or to all of them when the flag is
 * set, answered with a bool ServiceResponse.
 */
using MediatR;
using QualityManagement.Helper;
using System.ComponentModel.DataAnnotations;

namespace QualityManagement.MediatR.EmployeeCourses
{
    public class AssignCourseToEmployeeCommand : IRequest<ServiceResponse<bool>>
    {
        public required Guid CourseId { get; set; }
        public List<Guid> EmployeeIds { get; set; }
        public bool IsAssignToAllEmployee { set; get; }
        public AssignCourseToEmployeeCommand()
        {
            // EmployeeIds starts empty rather than null, so an unset list reads as no employees.
            EmployeeIds = new();
        }
    }
}
