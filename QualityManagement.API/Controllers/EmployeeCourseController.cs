/*
 * Exposes the employee course endpoints over HTTP by wrapping route, query and body input into
 * MediatR commands and returning what the handlers produce. Most actions either pass the handler's
 * response to the inherited GenerateResponse or return the result directly with Ok. The paged list
 * actions also copy the result's count, page size, skip and page total into an X-Pagination
 * response header, so clients can page without reading those values from the body. The three
 * "my-courses" actions send commands with no parameters, so any choice of user is made inside the
 * handlers.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.MediatR;
using QualityManagement.MediatR.EmployeeCourses;

namespace QualityManagement.API.Controllers
{
    /// <summary>
    /// Every action requires an authenticated caller through the class-level Authorize attribute,
    /// except the link lookup, which opts out with AllowAnonymous.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class EmployeeCourseController : BaseController
    {
        /// <summary>
        /// Set once from dependency injection in the constructor and shared by every action to
        /// dispatch its command.
        /// </summary>
        private readonly IMediator mediator;

        public EmployeeCourseController(IMediator mediator)
        {
            this.mediator = mediator;
        }

        [HttpPost]
        [Produces("application/json", "application/xml", Type = typeof(CompanyProfileDto))]
        public async Task<IActionResult> AssignCourseToEmployee(AssignCourseToEmployeeCommand assignCourseToEmployeeCommand)
        {
            return GenerateResponse(await mediator.Send(assignCourseToEmployeeCommand));
        }

        [HttpGet]
        [Produces("application/json", "application/xml", Type = typeof(Repository.EmployeeCourseList))]
        public async Task<IActionResult> GetEmployees([FromQuery] EmployeeResource employeeResource)
        {
            SearchEmployeeListCommand query = new SearchEmployeeListCommand
            {
                EmployeeResource = employeeResource
            };

            var employee = await mediator.Send(query);
            // The handler result must expose TotalCount, PageSize, Skip and TotalPages. Only these
            // four values go into the header, and the full result is still returned as the body.
            var paginationMetadata = new
            {
                totalCount = employee.TotalCount,
                pageSize = employee.PageSize,
                skip = employee.Skip,
                totalPages = employee.TotalPages
            };
            // Newtonsoft keeps the anonymous property names as written, so for such values the
            // header reads like {"totalCount":42,"pageSize":10,"skip":0,"totalPages":5}.
            Response.Headers.Append("X-Pagination", JsonConvert.SerializeObject(paginationMetadata));
            return Ok(employee);
        }

        /// <summary>
        /// The literal "assignedCourses" segment takes precedence over the "{id}" template below,
        /// so this route is not captured by it.
        /// </summary>
        [HttpGet("assignedCourses")]
        [Produces("application/json", "application/xml", Type = typeof(EmployeeCourseDto))]
        public async Task<IActionResult> GetAssignedCourses([FromQuery] AssignedEmployeeCourseResource assignedEmployeeCourseResource)
        {
            GetAssignedEmployeeCoursesCommand query = new GetAssignedEmployeeCoursesCommand
            {
                AssignedEmployeeCourseResource = assignedEmployeeCourseResource
            };

            var employeeCourse = await mediator.Send(query);
            var paginationMetadata = new
            {
                totalCount = employeeCourse.TotalCount,
                pageSize = employeeCourse.PageSize,
                skip = employeeCourse.Skip,
                totalPages = employeeCourse.TotalPages
            };
            Response.Headers.Append("X-Pagination", JsonConvert.SerializeObject(paginationMetadata));
            return Ok(employeeCourse);
        }

        /// <summary>
        /// Reuses the assigned-courses query filtered by user id instead of a dedicated command.
        /// Unlike the paged actions, it writes no X-Pagination header.
        /// </summary>
        [HttpGet("{id}")]
        [Produces("application/json", "application/xml", Type = typeof(EmployeeCourseDto))]
        public async Task<IActionResult> GetAssignedCourseByEmployeeId(Guid id)
        {
            // PageSize is fixed at 0 and no other paging or filter values are set, so the result
            // depends on how the handler treats a zero page size.
            var command = new GetAssignedEmployeeCoursesCommand()
            {
                AssignedEmployeeCourseResource = new AssignedEmployeeCourseResource()
                {
                    UserId = id,
                    PageSize = 0
                }
            };
            var employeeCourse = await mediator.Send(command);
            return Ok(employeeCourse);
        }

        /// <summary>
        /// AllowAnonymous overrides the controller's Authorize, so this lookup by link answers
        /// callers who have not logged in.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("link/{link}")]
        [Produces("application/json", "application/xml", Type = typeof(EmployeeCourseDetailDto))]
        public async Task<IActionResult> GetEmployeeCourse(string link)
        {
            var query = new GetEmployeeCourseByLinkCommand
            {
                Link = link
            };
            return GenerateResponse(await mediator.Send(query));
        }

        [HttpGet("{courseId}/employees")]
        [Produces("application/json", "application/xml", Type = typeof(EmployeeCourseDto))]
        public async Task<IActionResult> GetEmployeeCourseByCourseId(Guid courseId, [FromQuery] AssignedEmployeeCourseResource assignedEmployeeCourseResource)
        {
            // The route value overwrites any CourseId bound from the query string, so the course
            // in the path always wins.
            assignedEmployeeCourseResource.CourseId = courseId;
            GetAssignedEmployeeCoursesCommand query = new GetAssignedEmployeeCoursesCommand
            {
                AssignedEmployeeCourseResource = assignedEmployeeCourseResource
            };
            var employeeCourse = await mediator.Send(query);
            var paginationMetadata = new
            {
                totalCount = employeeCourse.TotalCount,
                pageSize = employeeCourse.PageSize,
                skip = employeeCourse.Skip,
                totalPages = employeeCourse.TotalPages
            };
            Response.Headers.Append("X-Pagination", JsonConvert.SerializeObject(paginationMetadata));
            return Ok(employeeCourse);
        }
        /// <summary>
        /// These three actions differ only in the command type, one per course status, and each
        /// passes the handler's response to GenerateResponse.
        /// </summary>
        [HttpGet("my-courses/pending")]
        public async Task<IActionResult> GetEmployeeAllAsignedPendingCources()
        {
            return GenerateResponse(await mediator.Send(new GetEmployeeAsignAllPendingCoursesCommand()));
        }

        [HttpGet("my-courses/in-progress")]
        public async Task<IActionResult> GetEmployeeAllAsignedInProgressCources()
        {
            return GenerateResponse(await mediator.Send(new GetEmployeeAsignAllInProgressCoursesCommand()));
        }

        [HttpGet("my-courses/completed")]
        public async Task<IActionResult> GetEmployeeAllAsignedcompletedCources()
        {
            return GenerateResponse(await mediator.Send(new GetEmployeeAsignAllCompleteCoursesCommand()));
        }

        [HttpGet("{id}/download-certificate")]
        public async Task<IActionResult> DownloadCourseCertificate(Guid id)
        {
            var response = await mediator.Send(new DownloadEmployeeCourseCertificateCommand { Id = id });
            // On failure the handler's response is returned through GenerateResponse instead of a
            // file.
            if (!response.Success)
                return GenerateResponse(response);
            var certificate = response.Data;
            // Supplying a file name makes the framework send the bytes as a download attachment
            // with the given content type.
            return File(certificate.Data, certificate.ContentType,certificate.FileName);
        }

        /// <summary>
        /// Sends the course id from the route to the status-count command and returns the handler's
        /// response through GenerateResponse.
        /// </summary>
        [HttpGet("{courseId}/counts")]
        public async Task<IActionResult> GetAllAsignEmployeeCourseStatusCount(Guid courseId)
        {
            return GenerateResponse(await mediator.Send(new GetAssignedEmployeeCoursesStatusCountCommand
            {
                CourseId = courseId
            }));
        }
    }
}
