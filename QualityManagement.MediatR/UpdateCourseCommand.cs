/*
 * Request to update a course by Id, expecting the updated course back as a CourseDto.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class UpdateCourseCommand : IRequest<ServiceResponse<CourseDto>>
{
    public Guid Id { get; set; }
/// <summary>
/// Title is required, so every object initializer must set it, while Description carries no such
/// check.
/// </summary>
public required string Title { get; set; }
public string Description { get; set; }
public bool AutoAssignToNewEmployee { get; set; }
}
