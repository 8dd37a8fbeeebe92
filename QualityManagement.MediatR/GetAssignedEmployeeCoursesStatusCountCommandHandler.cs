/*
 * Counts how many employee-course assignments for one course are completed, in progress or
 * pending, and returns the three counts in a 200 response. Any exception is logged and turned into
 * a 500 response instead of being thrown.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetAssignedEmployeeCoursesStatusCountCommandHandler : IRequestHandler<GetAssignedEmployeeCoursesStatusCountCommand, ServiceResponse<CoursesStatusCountDto>>
{
    ILogger<GetAssignedEmployeeCoursesStatusCountCommandHandler> _logger;
    IEmployeeCourseRepository _employeeCourseRepository;
    public GetAssignedEmployeeCoursesStatusCountCommandHandler(IEmployeeCourseRepository _employeeCourseRepository, ILogger<GetAssignedEmployeeCoursesStatusCountCommandHandler> _logger)
    {
        this._employeeCourseRepository = _employeeCourseRepository;
        this._logger = _logger;
    }

    public async Task<ServiceResponse<CoursesStatusCountDto>> Handle(GetAssignedEmployeeCoursesStatusCountCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // Loads every assignment row for the course into memory once, so the three counts
            // below run over the same list without further queries; rows with any other status are
            // counted in none of them.
            var data = await _employeeCourseRepository.All.Where(c => c.CourseId == request.CourseId).ToListAsync();
            // A course with no assignments yields an empty list and all three counts at zero,
            // still with status 200.
            return ServiceResponse<CoursesStatusCountDto>.ReturnResultWith200(new CoursesStatusCountDto
            {
                CoursesCompleteCount = data.Count(c => c.Status == EmployeeCourseStatus.Completed),
                CoursesInProgressCount = data.Count(c => c.Status == EmployeeCourseStatus.InProgress),
                CoursesPendingCount = data.Count(c => c.Status == EmployeeCourseStatus.Pending)
            });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "error while gettimh course Status count");
            return ServiceResponse<CoursesStatusCountDto>.Return500("error while gettimh course Status count");
        }
    }
}
