/*
 * MediatR request carrying employee search criteria, answered with an EmployeeCourseList.
 */
using MediatR;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;

namespace QualityManagement.MediatR.EmployeeCourses
{
    public class SearchEmployeeListCommand : IRequest<EmployeeCourseList>
    {
        public EmployeeResource EmployeeResource    { get; set; }
    }
}
