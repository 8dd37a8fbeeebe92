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
    private readonly ICapaAttachmentRepository capaAttachment = capaAttachmentRepository;
    private readonly ICapaAttachmentChunkRepository capaAttachmentChunk = capaAttachmentChunkRepository;
    private readonly ILogger<DownloadRiskAttachmentChunkCommandHandler> logger = _logger;
    private readonly IMediator mediator = _mediator;

    public async Task<ServiceResponse<DocumentDownload>> Handle(DownloadCapaAttachmentChunkCommand request, CancellationToken cancellationToken)
    {
        try
        {
            var any = await documentTokenRepository.All.AnyAsync(c => c.DocumentId == request.Id && c.Token == request.Token);
            if (!any)
            {
                return ServiceResponse<DocumentDownload>.Return404("Token not found");
            }
            var documentAttachment = await capaAttachment.All.Where(c=>c.Id == request.Id).FirstOrDefaultAsync();
            if (documentAttachment == null)
            {
                return ServiceResponse<DocumentDownload>.Return404("capa  attachment not found");
            }
            var  chunks = await capaAttachmentChunk.All.Where(c => c.CapaAttachmentId == documentAttachment.Id).OrderBy(c=>c.ChunkIndex).ToListAsync();
            if (chunks.Count <= 0)
            {
                return ServiceResponse<DocumentDownload>.Return404("capa attachment chunk not found");
            }
            var chunkList = chunks.Select(c => new FileChunk { ChunkIndex = c.ChunkIndex, Url = c.Url }).ToList();
            var fileRequest = new FileDownloadRequestCommand
            {
                StorageSettingId = documentAttachment.StorageSettingId,
                Key = documentAttachment.Key,
                IV = documentAttachment.IV,
                Extension = documentAttachment.Extension,
                Chunks = chunkList,
                FileName = documentAttachment.FileName
            };

            var response = await mediator.Send(fileRequest);
            return response;
        }
        catch (Exception ex)
        {
            logger.LogError(ex, $"error while getting capa attachment");
            return ServiceResponse<DocumentDownload>.Return500($"An unexpected fault happened. Try again later. ");
        }
    }
}
