/*
 * Finalises a chunked upload of a complaint attachment. It loads the attachment and all its stored
 * chunk rows, then compares the number of rows with the attachment's TotalChunk. When they match,
 * the request's Status is written to IsAllChunkUploaded and a 200 response carrying that status is
 * returned. When they differ, the upload is treated as broken: each chunk file is deleted from the
 * storage backend chosen by the attachment's storage setting, the chunk rows and the attachment
 * row are removed, and the caller gets a 500 asking for a fresh upload. It relies on the
 * chunk-upload handler having saved one row per stored chunk beforehand.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;


namespace QualityManagement.MediatR
{
    public class MarkComplaintAttachmentChunksUploadedCommandHandler : IRequestHandler<MarkComplaintAttachmentChunksUploadedCommand, ServiceResponse<ComplaintAttachmentChunkStatus>>
    {

        private IComplaintAttchmentRepository _complaintAttchmentRepository;
        private IComplaintAttachmentChunkRepository _complaintAttachmentChunkRepository;
        private IStorageSettingRepository _storageSettingRepository;
        private StorageServiceFactory _storageServiceFactory;
        private IUnitOfWork<QMSDbContext> _uow;
        private ILogger<MarkComplaintAttachmentChunksUploadedCommandHandler> _logger;
        public MarkComplaintAttachmentChunksUploadedCommandHandler(IComplaintAttchmentRepository _complaintAttchmentRepository, IComplaintAttachmentChunkRepository _complaintAttachmentChunkRepository,
           IStorageSettingRepository _storageSettingRepository, StorageServiceFactory _storageServiceFactory,
           IUnitOfWork<QMSDbContext> _uow, ILogger<MarkComplaintAttachmentChunksUploadedCommandHandler> _logger)
        {
            this._complaintAttchmentRepository = _complaintAttchmentRepository;
            this._complaintAttachmentChunkRepository = _complaintAttachmentChunkRepository;
            this._storageSettingRepository = _storageSettingRepository;
            this._storageServiceFactory = _storageServiceFactory;
            this._uow = _uow;
            this._logger = _logger;
        }
        public async Task<ServiceResponse<ComplaintAttachmentChunkStatus>> Handle(MarkComplaintAttachmentChunksUploadedCommand request, CancellationToken cancellationToken)
        {
            try
            {

                ComplaintAttachment? complaintAttachment = await _complaintAttchmentRepository.All.Where(c => c.Id == request.ComplaintAttachmentId).FirstOrDefaultAsync();
                if (complaintAttachment == null) { return ServiceResponse<ComplaintAttachmentChunkStatus>.ReturnFailed(404, "ComplaintAttachment not found."); }
                // Chunks are sorted by ChunkIndex descending; this order does not affect the count
                // check and only sets the order in which files are deleted below.
                List<ComplaintAttachmentChunk> complaintChunks = await _complaintAttachmentChunkRepository.All.Where(c => c.ComplaintAttachmentId == complaintAttachment.Id).OrderByDescending(c => c.ChunkIndex).ToListAsync();
                // An attachment with no chunk rows answers 404 and stays in place, because the
                // cleanup branch is never reached for it.
                if (complaintChunks.Count == 0) { return ServiceResponse<ComplaintAttachmentChunkStatus>.ReturnFailed(404, " ComplaintAttachment Chunks not found."); }


                // Completeness is judged by count alone, and the chunk indexes themselves are not
                // compared. For example, with TotalChunk 5, five rows succeed and four rows
                // trigger cleanup.
                if (complaintAttachment.TotalChunk == complaintChunks.Count)
                {
                    // Status is copied exactly as sent, so the request decides whether the flag
                    // becomes true or false.
                    complaintAttachment.IsAllChunkUploaded = request.Status;
                    _complaintAttchmentRepository.Update(complaintAttachment);
                    if (await _uow.SaveAsync(cancellationToken) < 0)
                    {
                        return ServiceResponse<ComplaintAttachmentChunkStatus>.ReturnFailed(500, "Error While Adding ComplaintAttachment");
                    }
                    return ServiceResponse<ComplaintAttachmentChunkStatus>.ReturnResultWith200(new() { ComplaintAttachmentId = complaintAttachment.Id, Status = request.Status });
                }
                else
                {
                    if (complaintChunks.Count > 0)
                    {
                        foreach (var documentChunk in complaintChunks)
                        {
                            // The resolved storage setting picks the storage service by
                            // StorageType and supplies its JsonValue configuration to the delete
                            // call.
                            StorageSetting storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(complaintAttachment.StorageSettingId);
                            await _storageServiceFactory.GetStorageService(storageSetting.StorageType).DeleteFileAsync(documentChunk.Url, storageSetting.JsonValue);
                        }
                        // Stored files are deleted before any rows are removed. If a delete
                        // throws, the catch answers 500 and no rows are removed, because SaveAsync
                        // is never reached.
                        _complaintAttachmentChunkRepository.RemoveRange(complaintChunks);
                    }
                    _complaintAttchmentRepository.Remove(complaintAttachment);
                    // A result of zero or below answers 500, and this save is called without the
                    // cancellation token.
                    if (await _uow.SaveAsync() <= 0)
                    {
                        return ServiceResponse<ComplaintAttachmentChunkStatus>.ReturnFailed(500, "Error While Adding ComplaintAttachment");
                    }
                }


                // Reached only after a successful cleanup: the attachment and its chunks are gone,
                // and the caller is told to upload again.
                return ServiceResponse<ComplaintAttachmentChunkStatus>.ReturnFailed(500, "Upload failed: Some parts of the document were not uploaded successfully. The document has been deleted. Please try uploading it again.");


            }
            catch (Exception ex)
            {
                // Any exception, including one from a storage delete, is logged and answered with
                // 500.
                _logger.LogError(ex, "Error while marking ComplaintAttachment chunks uploaded.");
                return ServiceResponse<ComplaintAttachmentChunkStatus>.ReturnFailed(500, "Error while marking ComplaintAttachment chunks uploaded.");
            }
        }
    }
}
