/*
 * Exposes create, list, update and delete for complaint investigations under
 * api/ComplaintInvestigation. Each action builds or receives a MediatR command and sends it
 * through the injected mediator. It then hands the resulting ServiceResponse to GenerateResponse
 * from BaseController to form the reply, and no state is kept between requests.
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
    public class ComplaintInvestigationController : BaseController
    {
        private IMediator _mediator;
        public ComplaintInvestigationController(IMediator _mediator)
        {
            this._mediator = _mediator;
        }

        [HttpPost]
        [ClaimCheck("ADD_COMPLAINT_INVESTIGATION")]
        public async Task<IActionResult> CreateComplaintInvestigation(AddComplaintInvestigationCommand command)
        {
            ServiceResponse<ComplaintInvestigationDto> response = await _mediator.Send(command);
            return GenerateResponse(response);
        }

        [HttpGet("{id}")]
        [ClaimCheck("VIEW_COMPLAINT_INVESTIGATION")]
        public async Task<IActionResult> GetAllComplaintInvestigation(Guid id)
        {
            // The route id here names the complaint, not an investigation, so one call returns
            // that complaint's investigations as a list.
            ServiceResponse<List<ComplaintInvestigationDto>> response = await _mediator.Send(new GetAllComplaintInvetigationCommand { ComplaintId = id });
            return GenerateResponse(response);
        }

        [HttpDelete("{id}")]
        [ClaimCheck("DELETE_COMPLAINT_INVESTIGATION")]
        public async Task<IActionResult> DeleteComplaintInvestigation(Guid id)
        {
            DeleteComplaintInvestigationCommand command = new DeleteComplaintInvestigationCommand { Id = id };
            ServiceResponse<bool> response = await _mediator.Send(command);
            return GenerateResponse(response);
        }

        /// <summary>
        /// Update is gated by the same ADD_COMPLAINT_INVESTIGATION claim as creation, so any caller
        /// allowed to add may also edit.
        /// </summary>
        [HttpPut("{id}")]
        [ClaimCheck("ADD_COMPLAINT_INVESTIGATION")]
        public async Task<IActionResult> UpdateComplaintInvestigation(Guid id, UpdateComplaintInvestigationCommand command)
        {
            // The route id overwrites any Id sent in the body, so the URL alone picks the record
            // to update.
            command.Id = id;
            ServiceResponse<ComplaintInvestigationDto> response = await _mediator.Send(command);
            return GenerateResponse(response);
        }
    }
}
