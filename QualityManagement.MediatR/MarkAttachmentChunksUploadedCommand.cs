/*
 * Finalises a chunked upload of a non-conformance response attachment once the client reports it
 * is done. The handler compares the attachment's TotalChunk with the number of chunk rows stored
 * for it. When they match, it writes the request's Status to IsAllChunkUploaded and returns it.
 * Otherwise it deletes every stored chunk file through the storage service chosen by the
 * attachment's storage setting, removes the chunk rows and the attachment, and saves once. The
 * validator requires a non-empty attachment id.
 */
using FluentValidation;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class MarkAttachmentChunksUploadedCommand : IRequest<ServiceResponse<NCAttachmentChunkStatus>>
{
    public bool Status { get; set; }
    public Guid NonConformanceRespAttachmentId { get; set; }
}

public class MarkAttachmentChunksUploadedCommandHandler : IRequestHandler<MarkAttachmentChunksUploadedCommand, ServiceResponse<NCAttachmentChunkStatus>>
{
    private readonly INonConformanceRespAttachmentRepository _nonConformanceRespAttachmentRepository;
    private readonly INonConformanceResponseAttachmentChunkRepository _nonConformanceResponseAttachmentChunkRepository;
    private readonly IUnitOfWork<QMSDbContext> _uow;
    private readonly IStorageSettingRepository _storageSettingRepository;
    private readonly StorageServiceFactory _storageServiceFactory;
    private readonly ILogger<MarkAttachmentChunksUploadedCommandHandler> _logger;

    public MarkAttachmentChunksUploadedCommandHandler(INonConformanceRespAttachmentRepository nonConformanceRespAttachmentRepository, INonConformanceResponseAttachmentChunkRepository nonConformanceResponseAttachmentChunkRepository, IUnitOfWork<QMSDbContext> uow, IStorageSettingRepository _storageSettingRepository, StorageServiceFactory _storageServiceFactory, ILogger<MarkAttachmentChunksUploadedCommandHandler> _logger)
    {
        _nonConformanceRespAttachmentRepository = nonConformanceRespAttachmentRepository;
        _nonConformanceResponseAttachmentChunkRepository = nonConformanceResponseAttachmentChunkRepository;
        _uow = uow;
        this._storageSettingRepository = _storageSettingRepository;
        this._storageServiceFactory = _storageServiceFactory;
        this._logger = _logger;
    }

    /// <summary>
    /// Marks the upload status of attachment chunks for a Non-Conformance response.
    /// Sets the status from the request when all parts are uploaded.
    /// If some parts are missing, deletes the uploaded chunks and the attachment.
    /// </summary>
    /// <param name="request">Command containing the status and the NonConformanceRespAttachment ID.</param>
    /// <param name="cancellationToken">Token to cancel the operation.</param>
    /// <returns>
    /// Returns a success response if all parts are uploaded, 
    /// or a failure response with a message if the upload is incomplete or an error occurs.
    /// </returns>
    public async Task<ServiceResponse<NCAttachmentChunkStatus>> Handle(MarkAttachmentChunksUploadedCommand request, CancellationToken cancellationToken)
    {
        try
        {
            var nonConformanceRespAttachment = await _nonConformanceRespAttachmentRepository.All
                .Where(c => c.Id == request.NonConformanceRespAttachmentId)
                .FirstOrDefaultAsync();

            if (nonConformanceRespAttachment == null)
                return ServiceResponse<NCAttachmentChunkStatus>.ReturnFailed(404, "NCAttachment not found.");


            // Chunk rows are loaded synchronously and in descending index order; the order only
            // affects the sequence of storage deletions below.
            var NCChunks = _nonConformanceResponseAttachmentChunkRepository.All
                .Where(c => c.NonConformanceRespAttachmentId == nonConformanceRespAttachment.Id)
                .OrderByDescending(c => c.ChunkIndex).ToList();

            // With no stored chunks the attachment is left in place and a 404 is returned, so the
            // cleanup path is reached only when at least one chunk exists.
            if (NCChunks.Count == 0)
            {
                return ServiceResponse<NCAttachmentChunkStatus>.ReturnFailed(404, " NCAttachment Chunks not found.");
            }

            // Count must equal TotalChunk exactly; e.g. TotalChunk 5 with 5 rows is accepted,
            // while 3 rows, or more than 5, falls through to deletion. The flag takes
            // request.Status as given, so a false status is stored too.
            if (nonConformanceRespAttachment.TotalChunk == NCChunks.Count)
            {
                nonConformanceRespAttachment.IsAllChunkUploaded = request.Status;
                _nonConformanceRespAttachmentRepository.Update(nonConformanceRespAttachment);
                var rows = await _uow.SaveAsync(cancellationToken);
                if (rows < 0)
                {
                    return ServiceResponse<NCAttachmentChunkStatus>.ReturnFailed(500, "Error While Adding NCAttachment");
                }
                return ServiceResponse<NCAttachmentChunkStatus>.ReturnResultWith200(new NCAttachmentChunkStatus() { NonConformanceRespAttachmentId = nonConformanceRespAttachment.Id, Status = request.Status });
            }

            if (NCChunks.Count > 0)
            {
                // Each chunk's remote file is deleted before any row removal is staged; if a
                // storage delete throws, the catch below returns 500 and this call saves no
                // database change.
                foreach (var documentChunk in NCChunks)
                {
                    // The setting is resolved by the attachment's StorageSettingId; its
                    // StorageType selects the service from the factory and its JsonValue is handed
                    // to the delete call.
                    var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(nonConformanceRespAttachment.StorageSettingId);
                    await _storageServiceFactory.GetStorageService(storageSetting.StorageType).DeleteFileAsync(documentChunk.Url, storageSetting.JsonValue);
                }
                _nonConformanceResponseAttachmentChunkRepository.RemoveRange(NCChunks);
            }

            // The chunk rows and the attachment are committed together by the single SaveAsync
            // that follows.
            _nonConformanceRespAttachmentRepository.Remove(nonConformanceRespAttachment);
            var result = await _uow.SaveAsync();

            if (result <= 0)
            {
                return ServiceResponse<NCAttachmentChunkStatus>.ReturnFailed(500, "Error While Adding NCAttachment");
            }
            // Even after successful cleanup the caller gets a 500 telling it to upload again,
            // because the attachment no longer exists.
            return ServiceResponse<NCAttachmentChunkStatus>.ReturnFailed(500, "Upload failed: Some parts of the document were not uploaded successfully. The document has been deleted. Please try uploading it again.");
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while marking NCAttachment chunks uploaded.");
            return ServiceResponse<NCAttachmentChunkStatus>.ReturnFailed(500, "Error while marking NCAttachment chunks uploaded.");
        }
    }
}

public class MarkAttachmentChunksUploadedCommandValidator : AbstractValidator<MarkAttachmentChunksUploadedCommand>
{
    public MarkAttachmentChunksUploadedCommandValidator()
    {
        RuleFor(c => c.NonConformanceRespAttachmentId).Must(NotGuidEmpty).WithMessage("NonConformanceRespAttachment Id is required");
        RuleFor(c => c.Status).NotNull().WithMessage("status is required");
    }
    bool NotGuidEmpty(Guid p)
    {
        return p != Guid.Empty;
    }
}
