/*
 * MediatR request naming one media item and one employee course assignment, answered with a bool
 * ServiceResponse.
 */
using MediatR;
using QualityManagement.Helper;

namespace QualityManagement.MediatR.EmployeeCoursesSessionMedias
{
    public class MarkSessionMediaAsReadCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid MediaId { get; set; }
        public Guid EmployeeCourseId { get; set; }
    }
}
