/*
 * Serves complaint attachments under api/ComplaintAttachment by forwarding each request to MediatR
 * as a command and translating the result. Attachment records are added, listed per complaint and
 * deleted. File content moves in chunks: one form post per chunk to Chunk, a separate post to
 * Chunk/uploadStatus, and per-chunk download by attachment id and index. A second read path issues
 * a token for an attachment, and an office viewer can then fetch the whole file anonymously by
 * presenting that token.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using QualityManagement.Data.Dto;
using QualityManagement.MediatR;
using MediatR;
using QualityManagement.MediatR.Capa;
using QualityManagement.Data.Dto.Document;

namespace QualityManagement.API.Controllers.Complaint
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ComplaintAttachmentController : BaseController
    {
        private readonly IMediator _mediator;
        public ComplaintAttachmentController(IMediator _mediator)
        {
            this._mediator = _mediator;
        }



        [HttpPost]
        [AuthChecker.ClaimCheck("ADD_COMPLAINT_ATTACHMENT")]
        public async Task<IActionResult> AddComplaintAttachment(AddComplaintAttachmentCommand command)
        {
            var commandResult = await _mediator.Send(command);
            return GenerateResponse(commandResult);
        }


        [HttpDelete("{Id}")]
        [AuthChecker.ClaimCheck("DELETE_COMPLAINT_ATTACHMENT")]
        public async Task<IActionResult> DeleteComplaintAttachment(Guid Id)
        {
            DeleteComplaintAttachmentCommand command = new DeleteComplaintAttachmentCommand()
            {
                Id = Id
            };
            var commandResult = await _mediator.Send(command);
            return GenerateResponse(commandResult);
        }


        /// <summary>
        /// The route id here is a complaint id, not an attachment id; it is passed as ComplaintId
        /// to the list command.
        /// </summary>
        [HttpGet("{id}")]
        [AuthChecker.ClaimCheck("VIEW_COMPLAINT_ATTACHMENT")]
        public async Task<IActionResult> GetAllComplaintAttachment(Guid id)
        {
            GetAllComplaintAttachmentCommand command = new GetAllComplaintAttachmentCommand()
            {
                ComplaintId = id,
            };
            var commandResult = await _mediator.Send(command);
            return GenerateResponse(commandResult);
        }

        /// <summary>
        /// [FromForm] binds the chunk from multipart form data. This action and the uploadStatus
        /// action carry no ClaimCheck attribute.
        /// </summary>
        [HttpPost]
        [Route("Chunk")]
        public async Task<IActionResult> UploadComplaintAttachmentChunk([FromForm] UploadComplaintAttachmentChunkCommand command)
        {
            ////uploading the single chunk
            var commandResult = await _mediator.Send(command);

            return GenerateResponse(commandResult);
        }


        [HttpPost]
        [Route("Chunk/uploadStatus")]
        [Produces("application/json", "application/xml", Type = typeof(ComplaintAttachmentChunkStatus))]
        public async Task<IActionResult> MarkComplaintAttachmentAllChunkUpload(MarkComplaintAttachmentChunksUploadedCommand markComplaintAttachmentChunksUploadedCommand)
        {
            var commandResult = await _mediator.Send(markComplaintAttachmentChunksUploadedCommand);

            return GenerateResponse(commandResult);
        }


        [HttpGet]
        [Route("{complaintAttachmentId}/chunk/{chunkIndex}/download")]
        public async Task<IActionResult> DownloadComplaintAttachment(Guid complaintAttachmentId, int chunkIndex)
        {
            DownloadComplaintAttachmentCommand command = new DownloadComplaintAttachmentCommand()
            {
                ComplaintAttachmentId = complaintAttachmentId,
                ChunkIndex = chunkIndex
            };
            var commandResult = await _mediator.Send(command);

            // If the command fails, its result goes through GenerateResponse. If it succeeds, the
            // chunk data is returned as the 200 body rather than as a file.
            if (!commandResult.Success)
            {
                return GenerateResponse(commandResult);
            }

            return Ok(commandResult.Data);
        }



        /// <summary>
        /// The token is wrapped in an object with a Value property, and the result's success flag
        /// is not checked.
        /// </summary>
        [HttpGet("{id}/token")]
        public async Task<IActionResult> GetDocumentToken(Guid id)
        {
            var response = await _mediator.Send(new GetDocumentTokenByDocumentIdCommand()
            {
                Id = id
            });
            return Ok(new
            {
                Value = response.Data
            });
        }

        /// <summary>
        /// [AllowAnonymous] lifts the class-level [Authorize], so no signed-in user is needed; the
        /// command receives only the id and the query-string token.
        /// </summary>
        [HttpGet("{id}/officeviewer")]

        [AllowAnonymous]
        public async Task<IActionResult> GetDocumentFileByToken(Guid id, [FromQuery] OfficeViewerRequest officeViewerRequest)
        {
            var response = await _mediator.Send(new DownloadComplaintAttachmentChunkCommand()
            {
                Id = id,
                Token = officeViewerRequest.Token
            });
            if (!response.Success)
            {
                return GenerateResponse(response);
            }
            var doc = response.Data;
            // The bytes are sent as a file with the content type and file name supplied by the
            // handler.
            return File(doc.Data, doc.ContentType, doc.FileName);
        }

    }
}
