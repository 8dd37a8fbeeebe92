/*
 * Serves a download of a non-conformance response attachment that is stored as ordered chunks. The
 * handler first checks that a document token was issued for the requested attachment id. It then
 * loads the attachment record and its chunk rows. The chunk URLs go to FileDownloadRequestCommand
 * through the mediator, together with the attachment's storage setting, key, IV, extension and
 * file name, and that command's response is returned unchanged. Each lookup failure returns a 404,
 * and any exception is logged and turned into a generic 500.
 */
using System;
using Microsoft.Extensions.Logging;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class DownloadNonConformanceRespAttachmenttChunkCommand : IRequest<ServiceResponse<DocumentDownload>>
{
    /// <summary>
    /// Id of the attachment; it is matched both against the token's DocumentId and against the
    /// attachment's own Id.
    /// </summary>
    public Guid Id { get; set; }
    public Guid Token { get; set; }
}

public class DownloadNonConformanceRespAttachmenttChunkCommandHandler : IRequestHandler<DownloadNonConformanceRespAttachmenttChunkCommand, ServiceResponse<DocumentDownload>>
{
    private readonly IDocumentTokenRepository _documentTokenRepository;
    private readonly INonConformanceRespAttachmentRepository _nonConformanceRespAttachmentRepository;
    private readonly INonConformanceResponseAttachmentChunkRepository _nonConformanceResponseAttachmentChunkRepository;
    private readonly ILogger<DownloadRiskAttachmentChunkCommandHandler> _logger;
    private readonly IMediator _mediator;

    public DownloadNonConformanceRespAttachmenttChunkCommandHandler(IDocumentTokenRepository _documentTokenRepository, INonConformanceRespAttachmentRepository nonConformanceRespAttachmentRepository, INonConformanceResponseAttachmentChunkRepository _nonConformanceResponseAttachmentChunkRepository, ILogger<DownloadRiskAttachmentChunkCommandHandler> _logger, IMediator _mediator)
    {
        this._documentTokenRepository = _documentTokenRepository;
        _nonConformanceRespAttachmentRepository = nonConformanceRespAttachmentRepository;
        this._nonConformanceResponseAttachmentChunkRepository = _nonConformanceResponseAttachmentChunkRepository;
        this._logger = _logger;
        this._mediator = _mediator;
    }

    /// <summary>
    /// Handles the request to download a non-conformance response attachment chunk.
    /// </summary>
    /// <param name="request">The command containing request details for verifying the file and token.</param>
    /// <param name="cancellationToken">Token for cancelling the operation.</param>
    /// <returns>Returns the downloaded non-conformance response attachment.</returns>
    public async Task<ServiceResponse<DocumentDownload>> Handle(DownloadNonConformanceRespAttachmenttChunkCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // The token counts only if it was issued for this very attachment id; a token for
            // another document still gives 404, before any attachment data is read.
            if (!await _documentTokenRepository.All.AnyAsync(c => c.DocumentId == request.Id && c.Token == request.Token))
                return ServiceResponse<DocumentDownload>.Return404("Token not found");

            var ncResponseAttachment = await _nonConformanceRespAttachmentRepository.All.Where(c => c.Id == request.Id).FirstOrDefaultAsync();
            if (ncResponseAttachment == null)
                return ServiceResponse<DocumentDownload>.Return404("non Conformance response attachment not found");

            // Ascending ChunkIndex hands the parts on in upload order, e.g. indexes 0, 1, 2, so
            // the download command receives them sorted rather than in database order.
            var ncResponseChunks = await _nonConformanceResponseAttachmentChunkRepository.All.Where(c => c.NonConformanceRespAttachmentId == ncResponseAttachment.Id).OrderBy(c => c.ChunkIndex).ToListAsync();

            if (ncResponseChunks.Count <= 0)
                return ServiceResponse<DocumentDownload>.Return404("non Conformance response attachment chunk not found");

            // Only index and URL are passed per chunk; storage setting, key, IV, extension and
            // file name travel once on the command.
            var chunks = ncResponseChunks.Select(c => new FileChunk() { ChunkIndex = c.ChunkIndex, Url = c.Url }).ToList();

            var command = new FileDownloadRequestCommand()
            {
                StorageSettingId = ncResponseAttachment.StorageSettingId,
                Key = ncResponseAttachment.Key,
                IV = ncResponseAttachment.IV,
                Extension = ncResponseAttachment.Extension,
                Chunks = chunks,
                FileName = ncResponseAttachment.FileName
            };
            return await _mediator.Send(command);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "error while getting non Conformance Response attachment");
            return ServiceResponse<DocumentDownload>.Return500("An unexpected fault happened. Try again later. ");
        }
    }
}
