/*
 * Exposes create, update, delete and query endpoints for non-conformance records, each building or
 * receiving a MediatR command and returning the handler's result. The create, update, delete and
 * list actions each carry a ClaimCheck attribute with its own claim name. The remaining read and
 * dashboard actions rely only on the class-level Authorize. The list action adds an X-Pagination
 * header built from the result's paging values, and the two chart actions bind whole commands from
 * the query string.
 */
using AuthChecker;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.MediatR;

namespace QualityManagement.API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class NonConformanceController : BaseController
    {
        /// <summary>
        /// Injected once through the constructor and used by every action to dispatch commands.
        /// </summary>
        private readonly IMediator mediator;


        public NonConformanceController(IMediator mediator)
        {
            this.mediator = mediator;
        }

        [HttpPost]
        [Produces("application/json", "application/xml", Type = typeof(NonConformanceResponseDto))]
        [ClaimCheck("ADD_NON_CONFORMANCE")]
        public async Task<IActionResult> AddNonConformance(AddNonConformanceCommand command)
        {
            return GenerateResponse(await mediator.Send(command));
        }

        [HttpPut("{id}")]
        [ClaimCheck("EDIT_NON_CONFORMANCE")]
        public async Task<IActionResult> UpdateNonConformance(Guid id, UpdateNonConformanceCommand command)
        {
            // The route id overwrites any Id in the body, so the record updated is always the one
            // named in the URL.
            command.Id = id;
            return GenerateResponse(await mediator.Send(command));
        }

        [HttpDelete("{id}")]
        [ClaimCheck("DELETE_NON_CONFORMANCE")]
        public async Task<IActionResult> DeleteNonconformance(Guid id)
        {
            return GenerateResponse(await mediator.Send(new DeleteNonConformanceCommand() { Id = id }));
        }

        [HttpGet]
        [ClaimCheck("VIEW_NON_CONFORMANCE")]
        public async Task<IActionResult> GetNonConformances([FromQuery] NonConformanceResource nonConformanceResource)
        {
            GetNonConformanceListCommand query = new GetNonConformanceListCommand
            {
                NonConformanceResource = nonConformanceResource
            };

            var nonConformances = await mediator.Send(query);
            // Only the four paging values go into the header, and the full result is still
            // returned as the body.
            var paginationMetadata = new
            {
                totalCount = nonConformances.TotalCount,
                pageSize = nonConformances.PageSize,
                skip = nonConformances.Skip,
                totalPages = nonConformances.TotalPages
            };
            Response.Headers.Append("X-Pagination", JsonConvert.SerializeObject(paginationMetadata));
            return Ok(nonConformances);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetNonConformanceResponse(Guid id)
        {
            GetNonconformanceResponseCommand query = new GetNonconformanceResponseCommand
            {
                Id = id
            };

            return GenerateResponse(await mediator.Send(query));
        }

        /// <summary>
        /// "GetNewNcNumber" is a literal segment, so it takes precedence over the "{id}" route and
        /// is never bound as a Guid id.
        /// </summary>
        [HttpGet("GetNewNcNumber")]
        public async Task<IActionResult> GetNewNcNumber()
        {
            GetNewNcNumberCommand command = new GetNewNcNumberCommand();
            string number = await mediator.Send(command);
            // Wrapping the handler's string in an anonymous object makes the body a JSON object
            // instead of a bare string.
            return Ok(new { NcMumber = number });
        }

        /// <summary>
        /// This action and the ones after it return handler output with Ok instead of
        /// GenerateResponse, so a completed handler always yields status 200.
        /// </summary>
        [HttpGet("audits")]
        public async Task<IActionResult> GetAllAudits()
        {
            GetAllNonConformanceAuditsCommand command = new GetAllNonConformanceAuditsCommand();
            var audits = await mediator.Send(command);
            return Ok(audits);
        }

        [HttpGet("NcRate")]
        public async Task<IActionResult> GetNcRate()
        {
            return Ok(await mediator.Send(new GetNcRateCommand()));
        }

        /// <summary>
        /// The command itself is bound from the query string, so its public properties are the
        /// accepted query parameters.
        /// </summary>
        [HttpGet("NonConformanceOverview")]
        [Produces("application/json", "application/xml", Type = typeof(List<Data.Dto.NameCountDto>))]
        public async Task<IActionResult> GetNonConformanceOverview([FromQuery] GetNonConformanceOverviewCommand command)
        {
            return Ok(await mediator.Send(command));
        }
        [HttpGet("NonConformanceBySeverity")]
        [Produces("application/json", "application/xml", Type = typeof(List<Data.Dto.NameCountDto>))]
        public async Task<IActionResult> GetNonConformanceBySeverity([FromQuery] GetNonConformanceBySeverityCommand command)
        {
            return Ok(await mediator.Send(command));
        }
    }
}
