/*
 * Lists the current user's pending course assignments with session totals and passed-session
 * counts. The handler takes the user id from the token, loads pending assignments with the course
 * sessions and the employee's session records, maps them through AutoMapper and sets the two
 * counts on each DTO. An exception is logged and reported as a 500 response.
 */
using MediatR;
using QualityManagement.Data.Dto;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Repository;
using QualityManagement.Helper;
using Microsoft.Extensions.Logging;
using System;

namespace QualityManagement.MediatR;

/// <summary>
/// Empty request; the handler limits results to the user in the injected token.
/// </summary>
public class GetEmployeeAsignAllPendingCoursesCommand : IRequest<ServiceResponse<List<EmployeeCourseDto>>>
{

}

public class GetEmployeeAsignAllPendingCoursesCommandHandler : IRequestHandler<GetEmployeeAsignAllPendingCoursesCommand, ServiceResponse<List<EmployeeCourseDto>>>
{
    IEmployeeCourseRepository _employeeCourseRepository;
    UserInfoToken _userInfoToken;
    IMapper _mapper;
    private readonly ILogger<GetEmployeeAsignAllPendingCoursesCommandHandler> _logger;

    public GetEmployeeAsignAllPendingCoursesCommandHandler(IEmployeeCourseRepository _employeeCourseRepository, UserInfoToken _userInfoToken, IMapper _mapper, ILogger<GetEmployeeAsignAllPendingCoursesCommandHandler> _logger)
    {
        this._employeeCourseRepository = _employeeCourseRepository;
        this._userInfoToken = _userInfoToken;
        this._mapper = _mapper;
        this._logger = _logger;
    }


    public async Task<ServiceResponse<List<EmployeeCourseDto>>> Handle(GetEmployeeAsignAllPendingCoursesCommand request, CancellationToken cancellationToken)
    {
        try
        {
            var userId = _userInfoToken.Id;
            // Filters on Pending status and on the user, so other employees' assignments and other
            // statuses never appear; an empty result still returns 200.
            var employeeCourses = await _employeeCourseRepository.All.Where(c => c.Status == Data.Entities.EmployeeCourseStatus.Pending).Include(c => c.Course).ThenInclude(c => c.CourseSessions).Include(c => c.EmployeeCourseSessions).Where(c => c.EmployeeId == userId).ToListAsync();
            var model = _mapper.Map<List<EmployeeCourseDto>>(employeeCourses);
            foreach (var item in model)
            {
                item.TotalSessionCount = item.Course?.CourseSessions?.Count ?? 0;
                // Counts passed records; for example 3 sessions and no records yet gives 0 of 3,
                // and a null collection on the DTO also gives 0.
                item.TotalCompletedSessionCount = item.EmployeeCourseSessions?.Count(s => s.IsPassed) ?? 0;
            }
            return ServiceResponse<List<EmployeeCourseDto>>.ReturnResultWith200(model);

        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "error while getting employee cources");
            return ServiceResponse<List<EmployeeCourseDto>>.Return500("error while getting employee cources");

        }
    }
}
