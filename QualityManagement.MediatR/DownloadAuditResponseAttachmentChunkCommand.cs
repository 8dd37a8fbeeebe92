/*
 * Serves a download of an audit response attachment. It first checks that a document token exists
 * for the requested attachment id, then loads the attachment record and its chunk rows in
 * ascending chunk order. It hands the storage setting id, key, IV, extension, file name and chunk
 * URLs to a FileDownloadRequestCommand sent through the mediator. A missing token, attachment or
 * chunk list yields a 404, and any exception is logged and answered with a 500.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class DownloadAuditResponseAttachmentChunkCommand : IRequest<ServiceResponse<DocumentDownload>>
{
    public Guid Id { get; set; }
    public Guid Token { get; set; }
}

public class DownloadAuditResponseAttachmentChunkCommandHandler : IRequestHandler<DownloadAuditResponseAttachmentChunkCommand, ServiceResponse<DocumentDownload>>
{
    private IDocumentTokenRepository _documentTokenRepository;
    private IAuditResponseAttachmentRepository _auditResponseAttachmentRepository;
    private IAuditResponseAttachmentChunkRepository _auditResponseAttachmentChunkRepository;
    private readonly ILogger<DownloadRiskAttachmentChunkCommandHandler> _logger;
    private readonly IMediator _mediator;

    public DownloadAuditResponseAttachmentChunkCommandHandler(IDocumentTokenRepository _documentTokenRepository, 
        IAuditResponseAttachmentRepository _auditResponseAttachmentRepository, 
        IAuditResponseAttachmentChunkRepository _auditResponseAttachmentChunkRepository, 
        ILogger<DownloadRiskAttachmentChunkCommandHandler> _logger, 
        IMediator _mediator)
    {
        this._documentTokenRepository = _documentTokenRepository;       
        this._auditResponseAttachmentRepository = _auditResponseAttachmentRepository;
        this._auditResponseAttachmentChunkRepository = _auditResponseAttachmentChunkRepository;
        this._logger = _logger;
        this._mediator = _mediator;
    }
    public async Task<ServiceResponse<DocumentDownload>> Handle(DownloadAuditResponseAttachmentChunkCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // The token must be stored against this same attachment id as DocumentId, so a valid
            // token issued for another document does not pass.
            if (!await _documentTokenRepository.All.AnyAsync(c => c.DocumentId == request.Id && c.Token == request.Token))
            {
                return ServiceResponse<DocumentDownload>.Return404("Token not found");
            }
            AuditResponseAttachment? auditAttachment = await _auditResponseAttachmentRepository.All.Where(c => c.Id == request.Id)
                .FirstOrDefaultAsync();
            if (auditAttachment == null)
            {
                return ServiceResponse<DocumentDownload>.Return404("Audit Response attachment not found");
            }
            // Sorting by ChunkIndex hands the chunks on in file order, e.g. indexes 0, 1, 2
            // regardless of the order the rows were stored in.
            List<AuditResponseAttachmentChunk>? auditAttachmentChunks = await _auditResponseAttachmentChunkRepository.All.Where(c => c.AuditResponseAttachmentId == auditAttachment.Id)
                .OrderBy(c => c.ChunkIndex)
                .ToListAsync();
            // An attachment with no chunk rows is treated as not found rather than producing an
            // empty download.
            if (auditAttachmentChunks.Count <= 0)
            {
                return ServiceResponse<DocumentDownload>.Return404("Audit Response attachment chunk not found");
            }
            // Only the index and URL of each chunk are passed on; the rest of the chunk row stays
            // here.
            List<FileChunk> chunks = auditAttachmentChunks.Select(c =>
            {
                return new FileChunk()
                {
                    ChunkIndex = c.ChunkIndex,
                    Url = c.Url
                };
            }).ToList();
            // Key, IV and storage setting id are copied unchanged from the attachment record for
            // the download command to use.
            FileDownloadRequestCommand file = new FileDownloadRequestCommand()
            {
                StorageSettingId = auditAttachment.StorageSettingId,
                Key = auditAttachment.Key,
                IV = auditAttachment.IV,
                Extension = auditAttachment.Extension,
                Chunks = chunks,
                FileName = auditAttachment.FileName
            };
            // The inner command's response, including any failure it reports, is returned as is.
            return await _mediator.Send(file);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, $"error while getting Audit Response attachmentt");
            return ServiceResponse<DocumentDownload>.Return500("An unexpected fault happened. Try again later. ");
        }
    }
}
