/*
 * Assigns a course to employees: it checks that the course exists and has at least one session,
 * then creates one assignment row for each target employee who is not already enrolled. For each
 * new row it also adds a notification. The handler gives every new assignment a fresh link and
 * marks its email as pending, so a separate email job can send the notice later. All new rows go
 * in through one unit-of-work save. Any exception is logged and returned as a 500 response.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR.EmployeeCourses
{
    /// <summary>
    /// CoursesCommandHandler
    /// </summary>
    public class AssignCourseToEmployeeCommandHandler : IRequestHandler<AssignCourseToEmployeeCommand, ServiceResponse<bool>>
    {
        private readonly IEmployeeCourseRepository _employeeCourseRepository;
        private readonly IUserRepository _userRepository;

        private readonly IUnitOfWork<QMSDbContext> _unitOfWork;
        private readonly ILogger<AssignCourseToEmployeeCommandHandler> _logger;
        private readonly ICourseRepository _courseRepository;
        private readonly ICourseSessionRepository _courseSessionRepository;
        private readonly IUserNotificationRepository _userNotificationRepository;
        public AssignCourseToEmployeeCommandHandler(IEmployeeCourseRepository employeeCourseRepository
            , IUserRepository userRepository, IUnitOfWork<QMSDbContext> unitOfWork, ILogger<AssignCourseToEmployeeCommandHandler> logger
            , ICourseRepository courseRepository,
            ICourseSessionRepository _courseSessionRepository,
            IUserNotificationRepository _userNotificationRepository)
        {
            _employeeCourseRepository = employeeCourseRepository;
            _userRepository = userRepository;
            _unitOfWork = unitOfWork;
            _logger = logger;
            _courseRepository = courseRepository;
            this._courseSessionRepository = _courseSessionRepository;
            this._userNotificationRepository = _userNotificationRepository;
        }

        /// <summary>
        /// Handles a request
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<ServiceResponse<bool>> Handle(AssignCourseToEmployeeCommand request, CancellationToken cancellationToken)
        {
            // Every failure inside, including database errors, ends in the catch block below, so
            // callers only ever get a ServiceResponse and never an exception.
            try
            {
                var course = await _courseRepository.FindAsync(request.CourseId);
                if (course == null)
                {
                    // A missing course is reported as a 409 conflict, not as a 404.
                    return ServiceResponse<bool>.Return409("Course not exists.");
                }
                // A course needs at least one CourseSession before anyone can be assigned to it;
                // otherwise nothing is created.
                if (!await  _courseSessionRepository.All.AnyAsync(c => c.CourseId == course.Id))
                {
                    return ServiceResponse<bool>.Return409("Course does not have any sessions.");
                }
                // Gets the employees already enrolled in this course so that both branches below
                // skip them and a repeated request adds no second row for the same person.
                var existingEmployeeIds = await _employeeCourseRepository.All.Where(d => d.CourseId == request.CourseId)
                .Select(d => d.EmployeeId).ToListAsync(cancellationToken);
                List<EmployeeCourse> employeeCourses = new();

                if (request.IsAssignToAllEmployee)
                {
                    // With the assign-to-all flag, every user not yet enrolled is a target and
                    // request.EmployeeIds is ignored. The existing-ID list is sent into the
                    // database query as a Contains filter.
                    var employeeIds = await _userRepository.All
                       .Where(e => !existingEmployeeIds.Contains(e.Id))
                       .Select(e => e.Id)
                       .ToListAsync();
                    foreach (var employeeId in employeeIds)
                    {
                        // Each assignment starts as Assigned with EmailStatus Pending. The email
                        // job selects Pending rows, and that is how this employee gets notified.
                        // The link comes from a new Guid, so each row gets its own link.
                        employeeCourses.Add(new EmployeeCourse()
                        {
                            EmployeeId = employeeId,
                            CourseId = request.CourseId,
                            Status = Data.Entities.EmployeeCourseStatus.Assigned,
                            EmailStatus = EmailStatus.Pending
                        ,
                            Link = GeneratCourceLink.GenerateLink(Guid.NewGuid().ToString())
                        });
                        // Adds one notification for each newly created assignment, labelled with
                        // the course title.
                        _userNotificationRepository.AddUserAsignedNewCourseNotification(request.CourseId, employeeId, course.Title);

                    }

                }
                else
                {
                    // Only the listed IDs that are not already enrolled are used. Repeated IDs in
                    // the request are not collapsed, so an ID listed twice gives two rows.
                    foreach (var employeeId in request.EmployeeIds.Where(e => !existingEmployeeIds.Contains(e)).ToList())
                    {
                        employeeCourses.Add(new EmployeeCourse()
                        {
                            EmployeeId = employeeId,
                            CourseId = request.CourseId,
                            Status = Data.Entities.EmployeeCourseStatus.Assigned,
                            EmailStatus = EmailStatus.Pending
                        ,
                            Link = GeneratCourceLink.GenerateLink(Guid.NewGuid().ToString())
                        });
                        _userNotificationRepository.AddUserAsignedNewCourseNotification(request.CourseId, employeeId, course.Title);
                    }
                }
                // If every target was already enrolled, the list is empty and no rows are added.
                _employeeCourseRepository.AddRange(employeeCourses);
                // Only a negative count counts as failure. A save that writes zero rows, for
                // example when everyone was already assigned, still returns success.
                if (await _unitOfWork.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<bool>.Return500("Error while assigning course to company");
                }
                return ServiceResponse<bool>.ReturnSuccess();
            }
            catch (Exception ex)
            {

                // The log entry and the 500 message use the same fixed text and do not include the
                // course or employee IDs.
                _logger.LogError(ex, "Error while assigning course to company");
                return ServiceResponse<bool>.Return500("Error while assigning course to company");
            }
        }
    }
}
