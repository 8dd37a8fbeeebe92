/*
 * Routes CAPA review requests to MediatR. Each action builds or fills a command, sends it, and
 * hands the handler's response to the inherited GenerateResponse. Each action also carries its own
 * ClaimCheck name on top of the class-wide [Authorize].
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
public class CapaReviewController : BaseController
{
    private IMediator _mediator;
    public CapaReviewController(IMediator _mediator)
	{
        this._mediator = _mediator;
	}
    [HttpPost]
    [ClaimCheck("ADD_CAPA_REVIEW")]
    public async Task<IActionResult> AddCapaReview(AddCapaReviewCommand command)
    {
        var response = await _mediator.Send(command);
        return GenerateResponse(response);
    }
    [HttpPut("{id}")]
    [ClaimCheck("MANAGE_CAPA_REVIEW")]
    public async Task<IActionResult> UpdateCapaReview(Guid id, UpdateCapaReviewCommand command)
    {
        // The route id overwrites any Id in the body, so PUT api/CapaReview/{id} updates the
        // review named in the URL.
        command.Id = id;
        var response = await _mediator.Send(command);
        return GenerateResponse(response);
    }
    [HttpGet("{id}")]
    [ClaimCheck("VIEW_CAPA_REVIEW")]
    public async Task<IActionResult> GetAllCapaReviewsByCapaRequestId(Guid id)
    {
        // Only the route id is passed, placed in the command's Id; no other filter reaches the
        // handler.
        var response = await _mediator.Send(new GetCapaReviewCommand() { Id = id });
        return GenerateResponse(response);
    }
}
