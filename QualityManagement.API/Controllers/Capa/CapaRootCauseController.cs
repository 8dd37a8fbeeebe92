/*
 * Routes CAPA root cause create, update, delete and read requests through MediatR. Each action
 * sends one command and returns the handler's result through the inherited GenerateResponse.
 * Update and delete share the MANAGE_CAPA_ROOT_CAUSE claim name, while create and read each have
 * their own.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.MediatR;
using AuthChecker;

namespace QualityManagement.API.Controllers.Capa;
[Route("api/[controller]")]
[ApiController]
[Authorize]
public class CapaRootCauseController : BaseController
{
    private IMediator _mediator;
    public CapaRootCauseController(IMediator _mediator)
	{
        this._mediator = _mediator;
	}

    [HttpPost]
    [ClaimCheck("ADD_CAPA_ROOT_CAUSE")]
    public async Task<IActionResult> CreateCapaRootCause(AddCapaRootCauseCommand command)
    {
        var response = await _mediator.Send(command);
        return GenerateResponse(response);
    }
    [HttpPut("{id}")]
    [ClaimCheck("MANAGE_CAPA_ROOT_CAUSE")]
    public async Task<IActionResult> UpdateCapaRootCause(Guid id, UpdateCapaRootCauseCommand command)
    {
        // Copying the route id into the command makes the URL, not the body, choose which root
        // cause is updated.
        command.Id = id;
        var response = await _mediator.Send(command);
        return GenerateResponse(response);
    }
    [HttpDelete("{id}")]
    [ClaimCheck("MANAGE_CAPA_ROOT_CAUSE")]
    public async Task<IActionResult> DeleteCapaRootCause(Guid id)
    {
        // Delete needs nothing but the route id, so no body is bound.
        var response = await _mediator.Send(new DeleteCapaRootCauseCommand() { Id = id });
        return GenerateResponse(response);
    }
    [HttpGet("{id}")]
    [ClaimCheck("VIEW_CAPA_ROOT_CAUSE")]
    public async Task<IActionResult> GetCapaRootCause(Guid id)
    {
        // The route id goes into CapaRequestId, not Id, so GET api/CapaRootCause/{id} looks root
        // causes up by their CAPA request.
        var response = await _mediator.Send(new GetCapaRootCauseCommand() { CapaRequestId = id});
        return GenerateResponse(response);
    }
}
