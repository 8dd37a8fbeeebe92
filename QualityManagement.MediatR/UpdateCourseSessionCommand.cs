/*
 * Request to change the title, description and course link of the existing session whose Id is
 * required, answered with a session DTO.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class UpdateCourseSessionCommand : IRequest<ServiceResponse<CourseSessionDto>>
    {
        public required Guid Id { get; set; }
        public required string Title { get; set; }
        public string? Description { get; set; }
        public Guid CourseId { get; set; }
    }
}
