/*
 * Exposes HTTP endpoints for CAPA actions under api/CapaAction. Each endpoint turns its route or
 * body into a MediatR command, sends it through the injected mediator and passes the handler's
 * result to the inherited GenerateResponse. The controller keeps no state beyond the mediator, so
 * the endpoints are independent and need no call order. The class-level Authorize attribute
 * requires a signed-in user for every endpoint, and all but the GET by id also name a required
 * claim through ClaimCheck.
 */
using AuthChecker;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.MediatR;
using System;
using System.Threading.Tasks;

namespace QualityManagement.API.Controllers.Capa
{
    [Route("api/[controller]")]
    [ApiController]
    [Microsoft.AspNetCore.Authorization.Authorize]
    public class CapaActionController : BaseController
    {
        private readonly IMediator _mediator;
        public CapaActionController(IMediator _mediator)
        {
            this._mediator = _mediator;
        }


        [HttpPost]
        [ClaimCheck("ADD_CAPA_ACTION")]
        public async Task<IActionResult> CreateCapaAction(AddCapaActionCommand command)
        {
            var response = await _mediator.Send(command);
            return GenerateResponse(response);
        }

        [HttpDelete("{id}")]
        [ClaimCheck("DELETE_CAPA_ACTION")]
        public async Task<IActionResult> DeleteCapaAction(Guid id)
        {
            var response = await _mediator.Send(new DeleteCapaActionCommand { Id = id });
            return GenerateResponse(response);
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetAllCapaAction(Guid id)
        {
            // The route id is used as the parent CAPA request id, not as an action id, so this
            // returns the actions that belong to that request.
            var response = await _mediator.Send(new GetAllCapaActionCommand { CapaRequestId = id });
            return GenerateResponse(response);
        }
        [HttpPut("{id}")]
        [ClaimCheck("MANAGE_CAPA_ACTION")]
        public async Task<IActionResult> UpdateCapaAction(Guid id, UpdateCapaActionCommand command)
        {
            // The route id overwrites any Id sent in the body, so the URL alone decides which
            // action is updated.
            command.Id = id;
            var response = await _mediator.Send(command);
            return GenerateResponse(response);
        }
        [HttpGet("asigned/actions")]
        [ClaimCheck("VIEW_CAPA_ACTIONS")]
        public async Task<IActionResult> GetAllAsignCapaAction()
        {
            // The command carries no parameters, so the handler decides which actions count as
            // assigned.
            var response = await _mediator.Send(new GetAllAsignCapaActionsCommand() { });
            return GenerateResponse(response);
        }

    }
}
