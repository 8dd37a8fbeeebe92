/*
 * Serves a whole complaint attachment in exchange for a download token. It first requires a
 * document token row whose DocumentId equals the attachment id and whose Token matches. It then
 * loads the attachment and all of its chunks in ChunkIndex order. These are packed, with the
 * storage setting id, key, IV, extension and file name, into a FileDownloadRequestCommand sent
 * through MediatR, and that command's response is returned unchanged. A missing token, attachment
 * or chunk set each returns 404, and exceptions are logged and become 500.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Id is the attachment id. It is used both as the token's DocumentId and as the attachment
    /// key.
    /// </summary>
    public class DownloadComplaintAttachmentChunkCommand : IRequest<ServiceResponse<DocumentDownload>>
    {
        public Guid Id { get; set; }
        public Guid Token { get; set; }
    }

    public class DownloadComplaintAttachmentChunkCommandHandler : IRequestHandler<DownloadComplaintAttachmentChunkCommand, ServiceResponse<DocumentDownload>>
    {
        private IDocumentTokenRepository documentTokenRepository;
        private IComplaintAttchmentRepository complaintAttchmentRepository;
        private IComplaintAttachmentChunkRepository complaintAttachmentChunkRepository;
        private ILogger<DownloadRiskAttachmentChunkCommandHandler> logger;
        private IMediator mediator;

        public DownloadComplaintAttachmentChunkCommandHandler(IDocumentTokenRepository _documentTokenRepository, IComplaintAttchmentRepository _complaintAttchmentRepository, IComplaintAttachmentChunkRepository _complaintAttachmentChunkRepository, ILogger<DownloadRiskAttachmentChunkCommandHandler> _logger, IMediator _mediator)
        {
            documentTokenRepository = _documentTokenRepository;
            complaintAttchmentRepository = _complaintAttchmentRepository;
            complaintAttachmentChunkRepository = _complaintAttachmentChunkRepository;
            logger = _logger;
            mediator = _mediator;
        }

        public async Task<ServiceResponse<DocumentDownload>> Handle(DownloadComplaintAttachmentChunkCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Id and Token must match the same token row. A mismatch returns 404 before any
                // attachment data is read.
                if (!await documentTokenRepository.All.AnyAsync(c => c.DocumentId == request.Id && c.Token == request.Token))
                {
                    return ServiceResponse<DocumentDownload>.Return404("Token not found");
                }

                var complaintAttachment = await complaintAttchmentRepository.All.FirstOrDefaultAsync(c => c.Id == request.Id);
                if (complaintAttachment is null)
                {
                    return ServiceResponse<DocumentDownload>.Return404("Complaint  attachment not found");
                }
                // Chunks are ordered by ChunkIndex, so stored rows with indexes 2, 0, 1 are passed
                // on as 0, 1, 2.
                var attachmentChunks = await complaintAttachmentChunkRepository.All.Where(c => c.ComplaintAttachmentId == complaintAttachment.Id)
                    .OrderBy(c => c.ChunkIndex).ToListAsync();
                // An attachment with no chunk rows counts as not found, even though its record
                // exists.
                if (attachmentChunks.Count <= 0)
                {
                    return ServiceResponse<DocumentDownload>.Return404("Complaint attachment chunk not found");
                }

                // Only ChunkIndex and Url are carried into the download request. Key and IV come
                // from the attachment, so all chunks share one key and IV.
                var fileChunks = attachmentChunks.Select(c => new FileChunk { ChunkIndex = c.ChunkIndex, Url = c.Url }).ToList();

                var downloadRequest = new FileDownloadRequestCommand
                {
                    StorageSettingId = complaintAttachment.StorageSettingId,
                    Key = complaintAttachment.Key,
                    IV = complaintAttachment.IV,
                    Extension = complaintAttachment.Extension,
                    Chunks = fileChunks,
                    FileName=complaintAttachment.FileName,
                };
                // Send the download request using MediatR and return the response
                return await mediator.Send(downloadRequest);
            }
            catch (Exception ex)
            {
                // Exceptions from the token check, the queries or the nested MediatR send all end
                // up here.
                logger.LogError(ex, "error while getting Complaint  attachment");
                return ServiceResponse<DocumentDownload>.Return500("An unexpected fault happened. Try again later. ");
            }
        }
    }
}
