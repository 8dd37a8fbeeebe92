/*
 * Provides create, edit, delete, fetch, list and dashboard-figure endpoints for CAPA requests
 * under api/CapaRequest, each sending a MediatR command through the injected mediator. Create,
 * edit, delete and the single fetch pass their result to GenerateResponse. The list, audit and
 * metric endpoints return the handler result directly with 200. The paged list also copies its
 * paging figures into an X-Pagination header. Every endpoint needs a signed-in user, and create,
 * edit, delete and list also name claims through ClaimCheck.
 */
using AuthChecker;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.MediatR;
using QualityManagement.MediatR.Capa;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QualityManagement.API.Controllers.Capa
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class CapaRequestController : BaseController
    {
        private readonly IMediator _mediator;
        public CapaRequestController(IMediator _mediator)
        {
            this._mediator = _mediator;
        }

        [HttpPost]
        [ClaimCheck("ADD_CAPA_REQUEST")]
        public async Task<IActionResult> CreateCapaRequest(AddCapaRequestCommand command)
        {
            var response = await _mediator.Send(command);
            return GenerateResponse(response);
        }
        [HttpPut("{id}")]
        [ClaimCheck("EDIT_CAPA_REQUEST")]
        public async Task<IActionResult> UpdateCapaRequest(Guid id, UpdateCapaRequestCommand command)
        {
            // The route id overrides any Id in the body, so the URL decides which request is
            // edited.
            command.Id = id;
            var response = await _mediator.Send(command);
            return GenerateResponse(response);
        }
        [HttpDelete("{id}")]
        [ClaimCheck("DELETE_CAPA_REQUEST")]
        public async Task<IActionResult> DeleteCapaRequest(Guid id)
        {
            var response = await _mediator.Send(new DeleteCapaRequestCommand { Id = id });
            return GenerateResponse(response);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetCapaRequest(Guid id)
        {
            var response = await _mediator.Send(new GetCapaRequestCommand { Id = id });
            return GenerateResponse(response);
        }

        [HttpGet]
        [ClaimCheck("VIEW_CAPA_REQUEST")]
        public async Task<IActionResult> GetCapaRequests([FromQuery] CapaRequestResource capaRequestResource)
        {
            var response = await _mediator.Send(new GetCapaRequestListCommand { CapaRequestResource = capaRequestResource });
            // Only the four paging figures are serialized. For example, TotalCount 45, PageSize 10
            // and Skip 20 give a header such as
            // {"TotalCount":45,"PageSize":10,"Skip":20,"TotalPages":…}, with TotalPages taken as
            // the response reports it.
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


        [HttpGet("audits")]
        public async Task<IActionResult> GetAllAudits()
        {
            // The command carries no filter or paging values, so the handler alone decides which
            // audits are returned.
            var response = await _mediator.Send(new GetAllCapaRequestAuditsCommand {  });
            return Ok(response);
        }

        [HttpGet("CapaClosureRate")]
        public async Task<IActionResult> GetClosureRate()
        {
            // The result is returned as it is with 200, with no Success check or GenerateResponse
            // step.
            var closureRate = await _mediator.Send(new GetCapaClosureRateCommand());
            return Ok(closureRate);
        }

        [HttpGet("OnTimeCapa")]
        public async Task<IActionResult> GetOnTimeCapa()
        {
            // Like the closure rate, the on-time completion figure is returned as it is with 200.
            var onTimeCompletionRate = await _mediator.Send(new GetCapaOnTimeCompletionCommand());
            return Ok(onTimeCompletionRate);
        }
        /// <summary>
        /// The command itself binds from the query string, so its properties act as the query
        /// parameters. Produces documents a list of NameCountDto as the result.
        /// </summary>
        [HttpGet("CapaOverview")]
        [Produces("application/json", "application/xml", Type = typeof(List<NameCountDto>))]
        public async Task<IActionResult> GetCapaOverview
            ([FromQuery] GetCapaOverviewCommand command)
            
        {
            var response = await _mediator.Send(command);
            return Ok(response);
        }
    }
}
