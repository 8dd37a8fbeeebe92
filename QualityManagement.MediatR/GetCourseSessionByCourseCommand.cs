/*
 * Request for the sessions of the course with CourseId, returned as a plain DTO list.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;


namespace QualityManagement.MediatR
{
    public class GetCourseSessionByCourseCommand : IRequest<List< CourseSessionDto>>
    {
        public Guid CourseId { get; set; }
    }
}
