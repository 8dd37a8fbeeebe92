/*
 * Request to set the course with the given Id to a new CourseStatus.
 */
using MediatR;
using QualityManagement.Data;
using QualityManagement.Helper;


namespace QualityManagement.MediatR
{
    public class ChangeCourseStatusCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
        public CourseStatus CourseStatus { get; set; }
    }
}
