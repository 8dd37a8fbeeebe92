/*
 * Serves the paged list of non-conformance logs behind the MANAGE_NON_CONFORMANCE_LOGS claim check
 * and the class-level Authorize. It wraps the query-string filter in a MediatR command and returns
 * the result, with its paging values copied into an X-Pagination header.
 */
using AuthChecker;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using QualityManagement.Data.Resources;
using QualityManagement.MediatR;

namespace QualityManagement.API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class NonConformanceLogController : BaseController
    {
        private readonly IMediator _mediator;

        public NonConformanceLogController(IMediator _mediator)
        {
            this._mediator = _mediator;
        }

        [HttpGet]
        [ClaimCheck("MANAGE_NON_CONFORMANCE_LOGS")]
        public async Task<IActionResult> GetNonConformanceLogs([FromQuery] NonConformanceLogResource nonConformanceLogResource)
        {
            // Query-string values are bound into the resource before being wrapped, so filtering
            // and paging are left to the handler.
            GetNonConformanceLogListCommand query = new GetNonConformanceLogListCommand
            {
                NonConformanceLogResource = nonConformanceLogResource
            };

            var nonConformanceLogs = await _mediator.Send(query);
            var paginationMetadata = new
            {
                totalCount = nonConformanceLogs.TotalCount,
                pageSize = nonConformanceLogs.PageSize,
                skip = nonConformanceLogs.Skip,
                totalPages = nonConformanceLogs.TotalPages
            };
            // The header carries totalCount, pageSize, skip and totalPages as JSON, while the body
            // holds the full result.
            Response.Headers.Append("X-Pagination", JsonConvert.SerializeObject(paginationMetadata));
            return Ok(nonConformanceLogs);
        }

    }
}
