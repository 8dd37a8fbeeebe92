/*
 * Two MediatR query handlers over employees' course-session progress. The first loads every
 * session of a course, then the given employee's progress records for those sessions, and joins
 * the two lists in memory. Sessions the employee has no record for still appear, with empty
 * progress. The second handler fetches one progress record by its own id, together with its
 * session, and flattens both into a detail DTO, or answers 404. Both query through the
 * repositories' All queryables with EF Core and return ServiceResponse results.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// The sessions of a course, each with the employee's progress in it where the employee has one.
    /// </summary>
    public class GetEmployeeCourseSessionByCourseIdCommandHandler : IRequestHandler<GetEmployeeCourseSessionByCourseIdCommand, ServiceResponse<List<EmployeeAssignedCourseSessionDto>>>
    {
        private ICourseSessionRepository courseSessionRepository;
        private IEmployeeCourseSessionRepository employeeCourseSessionRepository;

        public GetEmployeeCourseSessionByCourseIdCommandHandler(ICourseSessionRepository courseSessionRepository, IEmployeeCourseSessionRepository employeeCourseSessionRepository)
        {
            this.courseSessionRepository = courseSessionRepository;
            this.employeeCourseSessionRepository = employeeCourseSessionRepository;
        }

        public async Task<ServiceResponse<List<EmployeeAssignedCourseSessionDto>>> Handle(GetEmployeeCourseSessionByCourseIdCommand request, CancellationToken cancellationToken)
        {
            // No ordering is applied, so the sessions, and therefore the result, come in whatever
            // order the database returns.
            var sessions = await courseSessionRepository.All.Where(x => x.CourseId == request.CourseId).ToListAsync(cancellationToken);
            // The ids are gathered in memory so the next query can filter with Contains. A course
            // with no sessions gives an empty id list, the next query matches nothing, and the
            // response is an empty list with 200.
            var sessionIds = sessions.Select(x => x.Id).ToList();
            var employeeSessions = await employeeCourseSessionRepository.All
                .Where(x => x.EmployeeId == request.EmployeeId && sessionIds.Contains(x.CourseSessionId))
                .ToListAsync(cancellationToken);
            // Builds exactly one DTO per session. For example, with sessions S1 and S2 where only
            // S1 has a record for this employee, S2 comes back with null EmployeeCourseSessionId,
            // null CompletedDate and IsPassed false.
            var result = sessions.Select(s =>
            {
                // If the employee holds more than one record for the same session, only the first
                // one in the loaded list is used.
                var employeeSession = employeeSessions.FirstOrDefault(e => e.CourseSessionId == s.Id);
                return new EmployeeAssignedCourseSessionDto
                {
                    CourseSessionId = s.Id,
                    Title = s.Title,
                    Description = s.Description,
                    EmployeeCourseSessionId = employeeSession?.Id,
                    IsPassed = employeeSession?.IsPassed ?? false,
                    CompletedDate = employeeSession?.CompletedDate
                };
            }).ToList();
            return ServiceResponse<List<EmployeeAssignedCourseSessionDto>>.ReturnResultWith200(result);
        }
    }

    public class GetEmployeeCourseSessionByIdCommandHandler : IRequestHandler<GetEmployeeCourseSessionByIdCommand, ServiceResponse<EmployeeCourseSessionDetailDto>>
    {
        private IEmployeeCourseSessionRepository employeeCourseSessionRepository;

        public GetEmployeeCourseSessionByIdCommandHandler(IEmployeeCourseSessionRepository employeeCourseSessionRepository)
        {
            this.employeeCourseSessionRepository = employeeCourseSessionRepository;
        }

        public async Task<ServiceResponse<EmployeeCourseSessionDetailDto>> Handle(GetEmployeeCourseSessionByIdCommand request, CancellationToken cancellationToken)
        {
            // The Include loads the session in the same query because its title and description
            // are copied into the DTO below.
            var employeeSession = await employeeCourseSessionRepository.All.Include(x => x.CourseSession)
                .FirstOrDefaultAsync(x => x.Id == request.Id, cancellationToken);
            // An id that matches no record gives a 404 response rather than an exception.
            if (employeeSession == null)
            {
                return ServiceResponse<EmployeeCourseSessionDetailDto>.Return404("Employee course session not found.");
            }
            return ServiceResponse<EmployeeCourseSessionDetailDto>.ReturnResultWith200(new EmployeeCourseSessionDetailDto
            {
                Id = employeeSession.Id,
                EmployeeId = employeeSession.EmployeeId,
                CourseSessionId = employeeSession.CourseSessionId,
                Title = employeeSession.CourseSession.Title,
                Description = employeeSession.CourseSession.Description,
                IsPassed = employeeSession.IsPassed,
                CompletedDate = employeeSession.CompletedDate
            });
        }
    }
}
