/*
 * Finalizes a chunked upload of an audit response attachment. The handler loads the attachment
 * whose Id equals the request's id and counts its stored chunk rows. If that count equals the
 * attachment's TotalChunk, it writes request.Status into IsAllChunkUploaded, saves, and returns
 * the id with the status. Otherwise it deletes each chunk's stored file through the storage
 * service picked by the attachment's storage setting, then removes the chunk rows and the
 * attachment in one save and returns a 500 asking for a new upload. The validator rejects an empty
 * id.
 */
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using FluentValidation;

namespace QualityManagement.MediatR;

public class MarkAuditResponseAttachmentChunksUploadedCommand :
    IRequest<ServiceResponse<AuditResponseAttachmentChunkStatus>>
{
    /// <summary>
    /// Written into IsAllChunkUploaded only when every expected chunk row exists.
    /// </summary>
    public bool Status { get; set; } = false;
    /// <summary>
    /// The handler compares this value with the attachment's Id, not with any chunk's Id.
    /// </summary>
    public Guid AuditResponseAttachmentChunkId { get; set; }

}

public class MarkAuditResponseAttachmentChunksUploadedCommandHandler :
    IRequestHandler<MarkAuditResponseAttachmentChunksUploadedCommand, ServiceResponse<AuditResponseAttachmentChunkStatus>>
{
    private IAuditResponseAttachmentRepository _auditResponseAttachmentRepository;
    private IAuditResponseAttachmentChunkRepository _auditResponseAttachmentChunkRepository;
    private IUnitOfWork<QMSDbContext> _uow;
    private readonly IStorageSettingRepository _storageSettingRepository;
    private StorageServiceFactory _storageServiceFactory;
    private readonly ILogger<MarkAttachmentChunksUploadedCommandHandler> _logger;

    public MarkAuditResponseAttachmentChunksUploadedCommandHandler(IAuditResponseAttachmentRepository auditResponseAttachmentRepository,
        IAuditResponseAttachmentChunkRepository auditResponseAttachmentChunkRepository, 
        IUnitOfWork<QMSDbContext> uow, IStorageSettingRepository _storageSettingRepository,
        StorageServiceFactory _storageServiceFactory, ILogger<MarkAttachmentChunksUploadedCommandHandler> _logger)
    {
        _auditResponseAttachmentRepository = auditResponseAttachmentRepository;
        _auditResponseAttachmentChunkRepository = auditResponseAttachmentChunkRepository;
        this._uow = uow;
        this._storageSettingRepository = _storageSettingRepository;
        this._storageServiceFactory = _storageServiceFactory;
        this._logger = _logger;
    }

    public async Task<ServiceResponse<AuditResponseAttachmentChunkStatus>> Handle(MarkAuditResponseAttachmentChunksUploadedCommand request,
        CancellationToken cancellationToken)
    {
        try
        {
            var auditResponseAttachment = await _auditResponseAttachmentRepository
                .All
                .Where(c => c.Id == request.AuditResponseAttachmentChunkId)
                .FirstOrDefaultAsync();

            if (auditResponseAttachment is null)
            {
                return ServiceResponse<AuditResponseAttachmentChunkStatus>.ReturnFailed(404, "AuditResponseAttachment not found.");
            }

            // Rows are listed from the highest index down, so on the rollback path files are
            // deleted in that order.
            var auditResponseChunks = _auditResponseAttachmentChunkRepository.All
                .Where(c => c.AuditResponseAttachmentId == auditResponseAttachment.Id)
                .OrderByDescending(c => c.ChunkIndex)
                .ToList();

            if (auditResponseChunks.Count == 0)
            {
                return ServiceResponse<AuditResponseAttachmentChunkStatus>.ReturnFailed(404, " AuditResponseAttachment Chunks not found.");
            }

            // Completeness is judged only by row count: with TotalChunk 5, five rows marks the
            // attachment, while four rows deletes everything.
            if (auditResponseAttachment.TotalChunk == auditResponseChunks.Count())
            {
                // A false Status with all chunks present is still saved and returned with 200.
                auditResponseAttachment.IsAllChunkUploaded = request.Status;
                _auditResponseAttachmentRepository.Update(auditResponseAttachment);
                var count = await _uow.SaveAsync(cancellationToken);
                // Only a negative save result counts as failure here, so saving zero changed rows
                // still returns 200.
                if (count < 0)
                {
                    return ServiceResponse<AuditResponseAttachmentChunkStatus>.ReturnFailed(500, "Error While Adding NCAttachment");

                }
                return ServiceResponse<AuditResponseAttachmentChunkStatus>.ReturnResultWith200(new AuditResponseAttachmentChunkStatus
                {
                    AuditResponseAttachmentId = auditResponseAttachment.Id,
                    Status = request.Status
                });
            }
            else
            {
                if (auditResponseChunks.Count() > 0)
                {
                    foreach (var documentChunk in auditResponseChunks)
                    {
                        // The same StorageSettingId is looked up on every pass; its StorageType
                        // picks the storage service and its JsonValue goes to the delete call.
                        var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(
                               auditResponseAttachment.StorageSettingId);
                        await _storageServiceFactory.GetStorageService(storageSetting.StorageType)
                                .DeleteFileAsync(documentChunk.Url, storageSetting.JsonValue);

                    }
                    // Rows are removed only after every file delete has returned; if one throws,
                    // the catch returns 500 and nothing is saved, though files already deleted
                    // stay gone.
                    _auditResponseAttachmentChunkRepository.RemoveRange(auditResponseChunks);
                }

                // Queued in the same unit of work as the chunk rows, so the single save below
                // commits both removals together.
                _auditResponseAttachmentRepository.Remove(auditResponseAttachment);

                var deletedCount = await _uow.SaveAsync();
                // A save that removes no rows is reported as a 500.
                if (deletedCount <= 0)
                {
                    return ServiceResponse<AuditResponseAttachmentChunkStatus>.ReturnFailed(500, "Error While Adding AuditResponseAttachment");
                }
                // Even a successful cleanup returns a failure so the caller knows the file must be
                // uploaded again.
                return ServiceResponse<AuditResponseAttachmentChunkStatus>.ReturnFailed
                    (500, "Upload failed: Some parts of the document were not uploaded successfully. The document has been deleted. Please try uploading it again.");

            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while marking AuditResponseAttachment chunks uploaded.");
            return ServiceResponse<AuditResponseAttachmentChunkStatus>.ReturnFailed(500, "Error while marking AuditResponseAttachment chunks uploaded.");
        }
    }
}

/// <summary>
/// Checks the mark-uploaded request before it is handled: the attachment id must not be Guid.Empty.
/// </summary>
internal class MarkAuditResponseAttachmentChunksUploadedCommandValidator : AbstractValidator<MarkAuditResponseAttachmentChunksUploadedCommand>
{
    public MarkAuditResponseAttachmentChunksUploadedCommandValidator()
    {
        this.RuleFor(c => c.AuditResponseAttachmentChunkId).Must(NotGuidEmpty).WithMessage("AuditResponseAttachment Id is required");
        // Status is a non-nullable bool, so this rule accepts both true and false.
        this.RuleFor(c => c.Status).NotNull().WithMessage("status is required");

    }

    private bool NotGuidEmpty(Guid p)
    {
        return p != Guid.Empty;
    }
}
