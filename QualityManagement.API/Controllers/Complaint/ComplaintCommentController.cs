/*
 * Handles comments on complaints under api/ComplaintComment by adding them, listing them per
 * complaint and deleting them. Each action builds or forwards a MediatR command and returns
 * GenerateResponse's translation of the handler result.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using QualityManagement.Data.Dto;
using QualityManagement.MediatR;
using MediatR;

namespace QualityManagement.API.Controllers.Complaint
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ComplaintCommentController : BaseController
    {
        private readonly IMediator _mediator;
        public ComplaintCommentController(IMediator _mediator)
        {
            this._mediator = _mediator;
        }

        /// <summary>
        /// The request body binds straight to the command and is sent unchanged.
        /// </summary>
        [HttpPost]
        [AuthChecker.ClaimCheck("ADD_COMPLAINT_COMMENT")]
        public async Task<IActionResult> CreateComplaintComment(AddComplaintCommentCommand command)
        {
            var commandResult = await _mediator.Send(command);
            return GenerateResponse(commandResult);
        }


        /// <summary>
        /// The route id is a complaint id here, sent as ComplaintId to list that complaint's
        /// comments. The delete route uses the same {id} slot for a comment id, and only the HTTP
        /// verb tells them apart.
        /// </summary>
        [HttpGet("{id}")]
        [AuthChecker.ClaimCheck("VIEW_COMPLAINT_COMMENT")]
        public async Task<IActionResult> GetAllComplaintComent(Guid id)
        {

            var commandResult = await _mediator.Send(new GetAllComplaintCommentCommand()
            {
                ComplaintId = id,
            });

            return GenerateResponse(commandResult);
        }

        [HttpDelete("{id}")]
        [AuthChecker.ClaimCheck("DELETE_COMPLAINT_COMMENT")]
        public async Task<IActionResult> DeleteComplaintComment(Guid id)
        {
            DeleteComplaintCommentCommand command = new DeleteComplaintCommentCommand()
            {
                Id = id
            };

            var commandResult = await _mediator.Send(command);

            return GenerateResponse(commandResult);
        }

    }
}
