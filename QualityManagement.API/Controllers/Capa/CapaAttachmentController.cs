/*
 * Serves CAPA attachment endpoints under api/CapaAttachment, forwarding each request to the
 * mediator as a MediatR command. An upload can be added in one call, or its chunks can be posted
 * as form data to Chunk and then followed by a call to Chunk/uploadStatus, so every chunk is sent
 * before that call. Downloads fetch one chunk at a time by attachment id and chunk index. For
 * viewing, a client first gets a token from {id}/token and then passes it in the query string to
 * {id}/officeviewer, which accepts anonymous callers and returns the file itself.
 */
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Dto.Document;
using QualityManagement.MediatR;
using QualityManagement.MediatR.Capa;
using System;
using System.Threading.Tasks;

namespace QualityManagement.API.Controllers.Capa
{
    [Route("api/[controller]")]
    [ApiController]
    public class CapaAttachmentController : BaseController
    {
        private readonly IMediator _mediator;
        public CapaAttachmentController(IMediator _mediator)
        {
            this._mediator = _mediator;
        }

        [HttpPost]
        [AuthChecker.ClaimCheck("ADD_CAPA_ATTACHMENT")]
        public async Task<IActionResult> AddCapaAttachment(AddCapaAttechmentCommand command)
        {
            var response = await _mediator.Send(command);
            return GenerateResponse(response);
        }
        /// <summary>
        /// Binds from form data rather than JSON because each chunk arrives as multipart content.
        /// </summary>
        [HttpPost("Chunk")]
        public async Task<IActionResult> UploadCapaAttachmentChunk(
                  [FromForm] UploadCapaAttechmentChunkCommand command)
        {
            var response = await _mediator.Send(command);
            return GenerateResponse(response);
        }

        /// <summary>
        /// Documents CapaAttachmentChunkStatus as the result type, but the handler's result still
        /// goes through GenerateResponse like the other endpoints.
        /// </summary>
        [HttpPost("Chunk/uploadStatus")]
        [Produces("application/json", "application/xml", Type = typeof(CapaAttachmentChunkStatus))]
        public async Task<IActionResult> MarkCapaAttachmentAllChunkUpload(QualityManagement.MediatR.capa.MarkCapaAttachmentChunksUploadedCommand markAttachmentChunksUploadedCommand)
        {
            var response = await _mediator.Send(markAttachmentChunksUploadedCommand);
            return GenerateResponse(response);
        }

        [HttpGet("{id}")]
        [AuthChecker.ClaimCheck("VIEW_CAPA_ATTACHMENT")]
        public async Task<IActionResult> GetAllCapaAttachmentByCapaRequestId(Guid id)
        {
            var response = await _mediator.Send(new GetAllCapaAttachmentByCapaRequestIdCommand { CapaRequestId = id });
            return GenerateResponse(response);
        }
        [HttpGet("{capaAttachmentId}/chunk/{chunkIndex}/download")]
        public async Task<IActionResult> DownloadCapaAttachment(Guid capaAttachmentId,int chunkIndex)
        {
            var response = await _mediator.Send(new DownloadCapaAttachmentCommand {CapaAttachmentId= capaAttachmentId,ChunkIndex= chunkIndex });
            // On failure the handler's response goes through GenerateResponse. On success only its
            // Data payload is returned with 200, without the wrapper.
            if (!response.Success)
                return GenerateResponse(response);
            return Ok(response.Data);
        }
        
        [HttpDelete("{Id}")]
        [AuthChecker.ClaimCheck("DELETE_CAPA_ATTACHMENT")]
        public async Task<IActionResult> DeleteCapaAttachment(Guid Id)
        {
            var response = await _mediator.Send(new DeleteCapaAttachmentCommand { Id = Id });
            return GenerateResponse(response);
        }

        /// <summary>
        /// Authorize is set here because the class itself carries no Authorize attribute, unlike
        /// the other CAPA controllers.
        /// </summary>
        [HttpGet("{id}/token")]
        [Authorize]
        public async Task<IActionResult> GetDocumentToken(Guid id)
        {
            
            var response = await _mediator.Send(new GetDocumentTokenByDocumentIdCommand {  Id = id});
            // Only the response's Data is sent back, wrapped in an object with a single Token
            // property.
            return Ok(new { Token = response.Data });
        }
        /// <summary>
        /// AllowAnonymous lets this run without a signed-in user. The token taken from the query
        /// string is handed to the handler together with the attachment id.
        /// </summary>
        [HttpGet("{id}/officeviewer")]
        [AllowAnonymous]
        public async Task<IActionResult> GetDocumentFileByToken(Guid id, [FromQuery] OfficeViewerRequest officeViewerRequest)
        {

            var response = await _mediator.Send(new DownloadCapaAttachmentChunkCommand { Id = id, Token = officeViewerRequest.Token });
            if (!response.Success)
                return GenerateResponse(response);

            var resp = response.Data;
            // The handler's Data carries the bytes, content type and file name, which File turns
            // into a file download response.
            return File(resp.Data, resp.ContentType, resp.FileName);
        }




    }
}
