/*
 * Creates complaint root causes and lists them per complaint under api/ComplaintRootCause. Each
 * request goes to MediatR as a command, and GenerateResponse from BaseController turns the
 * handler's ServiceResponse into the reply.
 */
using AuthChecker;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.MediatR;

namespace QualityManagement.API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ComplaintRootCauseController : BaseController
    {
        private IMediator _mediator;
        public ComplaintRootCauseController(IMediator _mediator)
        {
            this._mediator = _mediator;
        }

        [HttpPost]
        [ClaimCheck("ADD_COMPLAINT_ROOT_CAUSE")]
        public async Task<IActionResult> CreateComplaintRootCause(AddComplaintRootCauseCommand command)
        {
            ServiceResponse<ComplaintRootCauseDto> response = await _mediator.Send(command);
            return GenerateResponse(response);
        }

        [HttpGet("{id}")]
        [ClaimCheck("VIEW_COMPLAINT_ROOT_CAUSE")]
        public async Task<IActionResult> GetAllComplaintRootCause(Guid id)
        {
            // As with investigations, the route id names the complaint, and the list holds that
            // complaint's root causes.
            ServiceResponse<List<ComplaintRootCauseDto>> response = await _mediator.Send(new GetAllComplaintRootCauseCommand { ComplaintId = id });
            return GenerateResponse(response);
        }
    }
}
