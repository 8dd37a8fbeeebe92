/*
 * Request to add a session with a title and optional description under the course identified by
 * CourseId.
 */
using MediatR;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;


namespace QualityManagement.MediatR
{
    public class AddCourseSessionCommand : IRequest<ServiceResponse<CourseSessionDto>>
    {
        public required string Title { get; set; }
        public string? Description { get; set; }
        public Guid CourseId { get; set; }
    }
}
