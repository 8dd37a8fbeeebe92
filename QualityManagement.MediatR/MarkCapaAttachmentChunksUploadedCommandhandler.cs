/*
 * Closes out a chunked CAPA attachment upload. The handler loads the attachment and its stored
 * chunk rows. When the row count equals the attachment's TotalChunk, it records request.Status in
 * IsAllChunkUploaded and returns that status. When the counts differ, it deletes every chunk file
 * through the storage service chosen from the attachment's storage setting, removes the chunk rows
 * and the attachment in one save, and reports the upload as failed so the client must start over.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.MediatR.capa;
using QualityManagement.Repository;
using Microsoft.Extensions.Logging;
using AutoMapper;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    #region Command

    /// <summary>
    /// This is Class for MarkCapaAttachmentChunksUploadedCommandhandler that Handles MarkCapaAttachmentChunksUploadedCommand
    /// </summary>
    public class MarkCapaAttachmentChunksUploadedCommandhandler : IRequestHandler<MarkCapaAttachmentChunksUploadedCommand, ServiceResponse<CapaAttachmentChunkStatus>>
    {
        private readonly ICapaAttachmentRepository _capaAttachmentRepository;
        private readonly ICapaAttachmentChunkRepository _capaAttachmentChunkRepository;
        private readonly IStorageSettingRepository _storageSettingRepository;
        /// <summary>
        /// Resolves the storage service matching the setting's StorageType, used here to delete
        /// chunk files.
        /// </summary>
        private readonly StorageServiceFactory _storageServiceFactory;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<MarkCapaAttachmentChunksUploadedCommandhandler> _logger;

        public MarkCapaAttachmentChunksUploadedCommandhandler(ICapaAttachmentRepository _capaAttachmentRepository,
             ICapaAttachmentChunkRepository _capaAttachmentChunkRepository,
            IStorageSettingRepository _storageSettingRepository,
            StorageServiceFactory _storageServiceFactory,
            IUnitOfWork<QMSDbContext> _uow, ILogger<MarkCapaAttachmentChunksUploadedCommandhandler> _logger)
        {
            this._capaAttachmentRepository = _capaAttachmentRepository;
            this._capaAttachmentChunkRepository = _capaAttachmentChunkRepository;
            this._storageSettingRepository = _storageSettingRepository;
            this._storageServiceFactory = _storageServiceFactory;
            this._uow = _uow;
            this._logger = _logger;
        }

        /// <summary>
        /// This Handle method is used for Mark Capa Attachment Chunks Uploaded Command.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>returns CapaAttachmentChunkStatus Object.</returns>

        public async Task<ServiceResponse<CapaAttachmentChunkStatus>> Handle(MarkCapaAttachmentChunksUploadedCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // A missing attachment returns 404 before any chunk is read.
                var capaAttachment = await _capaAttachmentRepository.All.Where(c => c.Id == request.CapaAttachmentId).FirstOrDefaultAsync();
                if (capaAttachment == null)
                {
                    return ServiceResponse<CapaAttachmentChunkStatus>.ReturnFailed(404, $"capaAttachment not found.");
                }

                // Ordered by ChunkIndex from highest to lowest; this only sets the order of the
                // file deletions below.
                var capaChunks = _capaAttachmentChunkRepository.All.Where(c => c.CapaAttachmentId == capaAttachment.Id).OrderByDescending(c => c.ChunkIndex).ToList();
                // Having no chunk rows at all is treated as not found, and the attachment is left
                // in place.
                if (capaChunks.Count == 0)
                    return ServiceResponse<CapaAttachmentChunkStatus>.ReturnFailed(404, $" capaAttachment Chunks not found.");
                // Only the count is compared, not which indexes exist: with TotalChunk 5, five
                // rows mark the attachment, while three rows send it down the cleanup path.
                if (capaAttachment.TotalChunk == capaChunks.Count())
                {
                    // Stores whatever Status the caller sent, so a false value also completes this
                    // branch with 200.
                    capaAttachment.IsAllChunkUploaded = request.Status;
                    _capaAttachmentRepository.Update(capaAttachment);
                    // A negative save result gives 500; zero rows changed still returns 200.
                    var result = await _uow.SaveAsync(cancellationToken);
                    if (result < 0)
                    {
                        return ServiceResponse<CapaAttachmentChunkStatus>.ReturnFailed(500, "Error While Adding capaAttachment");
                    }
                    return ServiceResponse<CapaAttachmentChunkStatus>.ReturnResultWith200(new CapaAttachmentChunkStatus { CapaAttachmentId = capaAttachment.Id, Status = request.Status });
                }

                if (capaChunks.Count() > 0)
                {
                    foreach (var documentChunk in capaChunks)
                    {
                        // Looked up again for every chunk, using the attachment's
                        // StorageSettingId.
                        var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(capaAttachment.StorageSettingId);
                        // Each chunk's Url, the file name saved at upload, identifies the stored
                        // file to delete; the setting's JsonValue is passed along with it.
                        await _storageServiceFactory.GetStorageService(storageSetting.StorageType).DeleteFileAsync(documentChunk.Url, storageSetting.JsonValue);

                    }

                    // Rows are only marked for removal here; they are saved together with the
                    // attachment's removal below.
                    _capaAttachmentChunkRepository.RemoveRange(capaChunks);
                }

                _capaAttachmentRepository.Remove(capaAttachment);
                var returnResult = await _uow.SaveAsync();
                // Here zero affected rows also counts as a failure.
                if (returnResult <= 0)
                {
                    return ServiceResponse<CapaAttachmentChunkStatus>.ReturnFailed(500, "Error While Adding capaAttachment");
                }

                // Reached after a successful cleanup: the response is still a 500 failure because
                // the upload itself did not complete.
                return ServiceResponse<CapaAttachmentChunkStatus>.ReturnFailed(500, "Upload failed: Some parts of the document were not uploaded successfully. The document has been deleted. Please try uploading it again.");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while marking capaAttachment chunks uploaded.");
                return ServiceResponse<CapaAttachmentChunkStatus>.ReturnFailed(500, "Error while marking capaAttachment chunks uploaded.");
            }
        }
    }

    #endregion
}
