/*
 * Request to save a course session's quiz passing score; CourseSessionId must be set when the
 * command is created.
 */
using System;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

public class SaveCourseSessionQuizCommand: IRequest<ServiceResponse<bool>>
{
    public required Guid CourseSessionId { get; set; }
    public decimal PassingScore{ get; set; }
}
