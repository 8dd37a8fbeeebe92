/*
 * Routes create, edit, read, list and delete requests for CAPA root cause methodologies through
 * MediatR. Each action builds or fills a command, sends it, and passes the handler's response to
 * the inherited GenerateResponse. Create, edit, list and delete each carry a separate ClaimCheck
 * name. The single-item read carries none, leaving only the class-wide [Authorize].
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
public class CapaRootCauseMethodologyController : BaseController
{
    private IMediator _mediator;
    public CapaRootCauseMethodologyController(IMediator _mediator)
	{
        this._mediator = _mediator;
	}

    [HttpPost]
    [ClaimCheck("ADD_CAPA_ROOT_CAUSE_METHODOLOGY")]
    public async Task<IActionResult> AddCapaRootCauseMethodology(AddCapaRootCauseMethodologyCommand command)
    {
        var response = await _mediator.Send(command);
        return GenerateResponse(response);
    }
    [HttpPut("{id}")]
    [ClaimCheck("EDIT_CAPA_ROOT_CAUSE_METHODOLOGY")]
    public async Task<IActionResult> UpdateCapaRootCauseMethodology(Guid id, UpdateCapaRootCauseMethodologyCommand command)
    {
        // The route id overrides any Id in the body, so the URL decides which methodology is
        // edited.
        command.Id = id;
        var response = await _mediator.Send(command);
        return GenerateResponse(response);
    }
    [HttpGet("{id}")]
    public async Task<IActionResult> GetCapaRootCauseMethodology(Guid id)
    {
        // Reads one methodology by the route id; the list endpoint below returns all of them with
        // no filter.
        var request = new GetCapaRootCauseMethodologyCommand() { Id = id };
        var response = await _mediator.Send(request);
        return GenerateResponse(response);
    }
    [HttpGet]
    [ClaimCheck("VIEW_CAPA_ROOT_CAUSE_METHODOLOGY")]
    public async Task<IActionResult> GetAllCapaRootCauseMethodology()
    {
        var request = new GetAllCapaRootCauseMethodologyCommand();
        var response = await _mediator.Send(request);
        return GenerateResponse(response);
    }
    [HttpDelete("{id}")]
    [ClaimCheck("DELETE_CAPA_ROOT_CAUSE_METHODOLOGY")]
    public async Task<IActionResult> DeleteCapaRootCauseMethodology(Guid id)
    {
        // Delete sends only the route id; no request body is read.
        var request = new DeleteCapaRootCauseMethodologyCommand() { Id = id };
        var response = await _mediator.Send(request);
        return GenerateResponse(response);
    }
}
