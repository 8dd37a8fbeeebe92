/*
 * Finds one employee's course assignment by its link value and builds a detail view with the
 * course text, status, completion date, employee name and the course's sessions. The query loads
 * the employee, the course, its sessions with their quizzes, and the employee's session records in
 * one go. A missing link gives 404; any exception is logged and gives 500.
 */
using MediatR;
using QualityManagement.Data.Dto;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Repository;
using QualityManagement.Helper;
using Microsoft.Extensions.Logging;

namespace QualityManagement.MediatR;

public class GetEmployeeCourseByLinkCommand : IRequest<ServiceResponse<EmployeeCourseDetailDto>>
{
    /// <summary>
    /// Must be set when the command is created; it is compared for exact equality with the stored
    /// link.
    /// </summary>
    public required string Link { get; set; }

}
public class GetEmployeeCourseByLinkCommandHandler : IRequestHandler<GetEmployeeCourseByLinkCommand, ServiceResponse<EmployeeCourseDetailDto>>
{
    IEmployeeCourseRepository _employeeCourseRepository; private readonly ILogger<GetEmployeeCourseByLinkCommandHandler> _logger;
    public GetEmployeeCourseByLinkCommandHandler(IEmployeeCourseRepository employeeCourseRepository, ILogger<GetEmployeeCourseByLinkCommandHandler> logger)
    {
        this._employeeCourseRepository = employeeCourseRepository;
        _logger = logger;
    }
    public async Task<ServiceResponse<EmployeeCourseDetailDto>> Handle(GetEmployeeCourseByLinkCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // FirstOrDefaultAsync returns the first match or null, so if several rows shared a
            // link only one of them would be used.
            var employeeCourses = await _employeeCourseRepository.All.Include(d => d.Employee).Include(d => d.Course).ThenInclude(d => d.CourseSessions).ThenInclude(d => d.CourseSessionQuiz).Include(d => d.EmployeeCourseSessions).Where(d => d.Link == request.Link).FirstOrDefaultAsync();
            if (employeeCourses == null)
            {
                return ServiceResponse<EmployeeCourseDetailDto>.Return404("Employee Course not found.");
            }
            // Built by hand rather than through the mapper; HasQuiz is true only when a session
            // has a quiz row, and the employee name joins first and last name with a single space.
            var model = new EmployeeCourseDetailDto
            {
                Id = employeeCourses.Id,
                CourseId = employeeCourses.CourseId,
                CourseName = employeeCourses!.Course!.Title,
                Status = employeeCourses.Status,
                CourseDescription = employeeCourses.Course.Description,
                CompletedDate = employeeCourses.CompletedDate,
                EmployeeName = employeeCourses.Employee.FirstName + " " + employeeCourses.Employee.LastName,
                CourseSessions = employeeCourses.Course.CourseSessions.Select(session => new CourseSessionDto
                {
                    Id = session.Id,
                    Title = session.Title,
                    Description = session.Description,
                    CourseId = session.CourseId,
                    CourseName = session.Course.Title,
                    HasQuiz = session.CourseSessionQuiz != null
                }).ToList(),
            };
            return ServiceResponse<EmployeeCourseDetailDto>.ReturnResultWith200(model);
        }
        catch (Exception ex)
        {
            // The message sent back is generic, while the logged entry keeps the exception detail.
            _logger.LogError(ex, "Error occurred while getting employee course session.");
            return ServiceResponse<EmployeeCourseDetailDto>.Return500("An error occurred while getting employee course session.");
        }
    }

}
