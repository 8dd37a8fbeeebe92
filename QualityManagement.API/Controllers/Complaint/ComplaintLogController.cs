/*
 * Returns a paged list of complaint log entries, with filtering and paging taken from query-string
 * parameters bound into ComplaintLogResource. The action carries the MANAGE_COMPLAINT_LOGS claim
 * check.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using QualityManagement.Data.Resources;
using QualityManagement.MediatR;
using Newtonsoft.Json;
using MediatR;

namespace QualityManagement.API.Controllers.Complaint
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ComplaintLogController : BaseController
    {
        private readonly IMediator _mediator;
        public ComplaintLogController(IMediator _mediator)
        {
            this._mediator = _mediator;
        }

        [HttpGet]
        [AuthChecker.ClaimCheck("MANAGE_COMPLAINT_LOGS")]
        public async Task<IActionResult> GetComplaintLogs([FromQuery] ComplaintLogResource complaintLogResource)
        {
            // toReturn is read below for TotalCount, PageSize, Skip and TotalPages, so the
            // command's result must expose these members.
            var toReturn = await _mediator.Send(new GetComplaintLogListCommand()
            {
                ComplaintLogResource = complaintLogResource
            });
            // The paging figures go into an X-Pagination header as a JSON string, so the body
            // carries only the list returned by the handler.
            var paginationMetadata = new
            {
                totalCount = toReturn.TotalCount,
                pageSize = toReturn.PageSize,
                skip = toReturn.Skip,
                totalPages = toReturn.TotalPages,
            };
            Response.Headers.Append("X-Pagination", JsonConvert.SerializeObject(paginationMetadata));
            return Ok(toReturn);
        }
    }
}
