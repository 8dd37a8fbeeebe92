/*
 * Manages complaint types under api/ComplaintType: create, update, delete, fetch one and fetch
 * all. Every action except the single-item read is gated by its own claim. Requests become MediatR
 * commands sent through the injected mediator, and GenerateResponse from BaseController maps the
 * returned ServiceResponse to the reply.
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
    public class ComplaintTypeController : BaseController
    {
        private IMediator _mediator;
        public ComplaintTypeController(IMediator _mediator)
        {
            this._mediator = _mediator;
        }

        [HttpPost]
        [ClaimCheck("ADD_COMPLAINT_TYPES")]
        public async Task<IActionResult> CreateComplainType(AddComplaintTypeCommand command)
        {
            ServiceResponse<ComplaintTypeDto> response = await _mediator.Send(command);
            return GenerateResponse(response);
        }

        [HttpPut("{id}")]
        [ClaimCheck("EDIT_COMPLAINT_TYPES")]
        public async Task<IActionResult> UpdateComplaintType(Guid id, UpdateComplaintTypeCommand command)
        {
            // The route id replaces any Id in the body, so the URL decides which type is changed.
            command.Id = id;
            ServiceResponse<ComplaintTypeDto> response = await _mediator.Send(command);
            return GenerateResponse(response);
        }

        [HttpDelete("{id}")]
        [ClaimCheck("DELETE_COMPLAINT_TYPES")]
        public async Task<IActionResult> DeleteComplaintType(Guid id)
        {
            DeleteComplaintTypeCommand command = new DeleteComplaintTypeCommand { Id = id };
            ServiceResponse<bool> response = await _mediator.Send(command);
            return GenerateResponse(response);
        }

        /// <summary>
        /// This action has no ClaimCheck, so any authenticated caller passing the class-level
        /// Authorize can read a single type.
        /// </summary>
        [HttpGet("{id}")]
        public async Task<IActionResult> GetComplaintType(Guid id)
        {
            ServiceResponse<ComplaintTypeDto> response = await _mediator.Send(new GetComplaintTypeCommand { Id = id });
            return GenerateResponse(response);
        }

        [HttpGet]
        [ClaimCheck("VIEW_COMPLAINT_TYPES")]
        public async Task<IActionResult> GetAllComplaintType()
        {
            // The full list of types is fetched with GetAllComplaintsCommand, whose handler
            // answers with ComplaintTypeDto items.
            GetAllComplaintsCommand command = new GetAllComplaintsCommand();
            ServiceResponse<List<ComplaintTypeDto>> response = await _mediator.Send(command);
            return GenerateResponse(response);
        }
    }
}
