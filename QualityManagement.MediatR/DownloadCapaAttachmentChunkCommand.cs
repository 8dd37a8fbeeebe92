/*
 * Returns a whole CAPA attachment by gathering all of its stored chunks and forwarding them
 * through MediatR as a FileDownloadRequestCommand. That command also carries the attachment's
 * storage setting, key, IV, extension and file name. Access requires a document token matching the
 * attachment id, and each missing piece (token, attachment, chunks) yields its own 404. Retrieval
 * and reassembly happen in the forwarded command's handler, whose response is returned unchanged.
 * Any exception is logged and mapped to a generic 500.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class DownloadCapaAttachmentChunkCommand : IRequest<ServiceResponse<DocumentDownload>>
{
    public Guid Id { get; set; }
    public Guid Token { get; set; }
}
public class DownloadCapaAttachmentChunkCommandHandler(
    IDocumentTokenRepository _documentTokenRepository,
    ICapaAttachmentRepository capaAttachmentRepository,
    ICapaAttachmentChunkRepository capaAttachmentChunkRepository,
    ILogger<DownloadRiskAttachmentChunkCommandHandler> _logger, IMediator _mediator) : IRequestHandler<DownloadCapaAttachmentChunkCommand, ServiceResponse<DocumentDownload>>
{
    private readonly IDocumentTokenRepository documentTokenRepository = _documentTokenRepository;
    private readonly ICapaAttachmentRepository capaAttachmentRepository = capaAttachmentRepository;
    private readonly ICapaAttachmentChunkRepository capaAttachmentChunkRepository = capaAttachmentChunkRepository;
    private readonly ILogger<DownloadRiskAttachmentChunkCommandHandler> logger = _logger;
    private readonly IMediator mediator = _mediator;

    public async Task<ServiceResponse<DocumentDownload>> Handle(DownloadCapaAttachmentChunkCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // The attachment id is compared with DocumentId, so Id and Token must both match the
            // same token row; a valid token for another document fails here.
            var any = await documentTokenRepository.All.AnyAsync(c => c.DocumentId == request.Id && c.Token == request.Token);
            if (!any)
            {
                return ServiceResponse<DocumentDownload>.Return404("Token not found");
            }
            var capaAttachment = await capaAttachmentRepository.All.Where(c=>c.Id == request.Id).FirstOrDefaultAsync();
            if (capaAttachment == null)
            {
                return ServiceResponse<DocumentDownload>.Return404("capa  attachment not found");
            }
            // Ordering by ChunkIndex keeps the list in sequence, e.g. stored indexes 2, 0, 1 are
            // passed on as 0, 1, 2, so the downstream handler receives the parts in order.
            var  chunks = await capaAttachmentChunkRepository.All.Where(c => c.CapaAttachmentId == capaAttachment.Id).OrderBy(c=>c.ChunkIndex).ToListAsync();
            if (chunks.Count <= 0)
            {
                return ServiceResponse<DocumentDownload>.Return404("capa attachment chunk not found");
            }
            var chunkList = chunks.Select(c => new FileChunk { ChunkIndex = c.ChunkIndex, Url = c.Url }).ToList();
            // Key and IV are forwarded exactly as stored, so they are null for attachments saved
            // while encryption was off.
            var fileRequest = new FileDownloadRequestCommand
            {
                StorageSettingId = capaAttachment.StorageSettingId,
                Key = capaAttachment.Key,
                IV = capaAttachment.IV,
                Extension = capaAttachment.Extension,
                Chunks = chunkList,
                FileName = capaAttachment.FileName
            };

            return await mediator.Send(fileRequest);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, $"error while getting capa attachment");
            return ServiceResponse<DocumentDownload>.Return500($"An unexpected fault happened. Try again later. ");
        }
    }
}
