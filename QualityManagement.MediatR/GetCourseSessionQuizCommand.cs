/*
 * Asks for the quiz of the course session with CourseSessionId, answered as a
 * CourseSessionQuizDto.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;
public class GetCourseSessionQuizCommand : IRequest<ServiceResponse<CourseSessionQuizDto>>
{
    public Guid CourseSessionId { get; set; }
}
