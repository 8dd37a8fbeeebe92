/*
 * Exposes a single paged, read-only endpoint under api/CapaRequsetLog that lists CAPA request log
 * entries. The query string binds to CapaRequestLogResource, which is wrapped in a list command
 * and sent through the mediator. The caller needs a signed-in user and the
 * MANAGE_CAPA_REQUEST_LOGS claim.
 */
using AuthChecker;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using QualityManagement.Data.Resources;
using QualityManagement.MediatR;
using System.Threading.Tasks;

namespace QualityManagement.API.Controllers.Capa
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class CapaRequsetLogController : BaseController
    {
        private readonly IMediator _mediator;
        public CapaRequsetLogController(IMediator _mediator)
        {
            this._mediator = _mediator;
        }


        [HttpGet]
        [ClaimCheck("MANAGE_CAPA_REQUEST_LOGS")]
        public async Task<IActionResult> GetCapaRequestLogs([FromQuery] CapaRequestLogResource capaRequestLogResource)
        {
            var response = await _mediator.Send(new GetCapaRequestLogListCommand { CapaRequestLogResource = capaRequestLogResource });
            // The paging figures are copied into the X-Pagination header as JSON, in the same
            // shape as the CAPA request list, so clients can page without reading the body.
            var metaData = new
            {
                response.TotalCount,
                response.PageSize,
                response.Skip,
                response.TotalPages
            };
            Response.Headers.Append("X-Pagination", JsonConvert.SerializeObject(metaData));
            return Ok(response);
        }
    }
}
