/*
 * Finalizes a chunked media upload. It loads the media record and its chunk rows, and if the row
 * count equals TotalChunk on the highest-index chunk, it stores the requested status in
 * IsAllChunkUploaded and saves. Otherwise it treats the upload as incomplete: it deletes each
 * chunk file from storage, then removes the chunk rows and the media record in one save. In that
 * case it returns a 500 failure asking for a new upload. Any exception is logged and turned into a
 * 500 response.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class MarkMediaChunksUploadedCommandHandler 
    (ICourseSessionMediaRepository sessionMediaRepository,
        ICourseSessionMediaChunkRepository sessionMediaChunkRepository,IUnitOfWork<QMSDbContext> uow
        ,IStorageSettingRepository _storageSettingRepository,StorageServiceFactory _storageServiceFactory, ILogger<MarkMediaChunksUploadedCommandHandler> _logger)
    : IRequestHandler<MarkMediaChunksUploadedCommand, ServiceResponse<SessionMediaChunkStatus>>
{
    private readonly ICourseSessionMediaRepository _sessionMediaRepository = sessionMediaRepository;
    private readonly ICourseSessionMediaChunkRepository _sessionMediaChunkRepository = sessionMediaChunkRepository;
    private readonly IUnitOfWork<QMSDbContext> _unitOfWork = uow;
    private readonly IStorageSettingRepository _settingRepository = _storageSettingRepository;
    private readonly StorageServiceFactory _serviceFactory = _storageServiceFactory;
    private readonly ILogger<MarkMediaChunksUploadedCommandHandler> _mediaLogger = _logger;

    public async Task<ServiceResponse<SessionMediaChunkStatus>> Handle(MarkMediaChunksUploadedCommand request, 
        CancellationToken cancellationToken)
    {
        try
        {
            var sessionMedia = await _sessionMediaRepository.All.Where(c => c.Id == request.CourseSessionMediaId)
                .FirstOrDefaultAsync();
            if (sessionMedia == null)
                return ServiceResponse<SessionMediaChunkStatus>.ReturnFailed(404, "Media not found.");

            // Descending order puts the highest ChunkIndex first, so mediaChunks[0] supplies the
            // TotalChunk compared below. This query runs synchronously through ToList.
            var mediaChunks = _sessionMediaChunkRepository.All.Where(c => c.CourseSessionMediaId == sessionMedia.Id).OrderByDescending(c => c.ChunkIndex).ToList();
            if (mediaChunks.Count == 0)
                return ServiceResponse<SessionMediaChunkStatus>.ReturnFailed(404, "DocMediaument Chunks not found.");
            // Example: with TotalChunk 5 and five rows, the count matches and the status is saved;
            // with only four rows, control falls through to deletion. Only counts are compared, so
            // which indexes are present is not checked.
            if (mediaChunks[0].TotalChunk == mediaChunks.Count)
            {
                sessionMedia.IsAllChunkUploaded = request.status;
                _sessionMediaRepository.Update(sessionMedia);
                var result = await _unitOfWork.SaveAsync();
                if (result <= 0)
                    return ServiceResponse<SessionMediaChunkStatus>.ReturnFailed(500,"Error While Adding Media");
                return ServiceResponse<SessionMediaChunkStatus>.ReturnResultWith200(
                    new SessionMediaChunkStatus(){CourseSessionMediaId = sessionMedia.Id, Status = request.status});
            }
            if(mediaChunks.Count > 0)
            {
                foreach (var documentChunk in mediaChunks)
                {
                    // The storage setting is fetched again for every chunk. If it is null, the
                    // null-forgiving access throws and the catch block handles it, before any rows
                    // are removed.
                    var storageSetting = await _settingRepository.GetStorageSettingByIdOrLocal(sessionMedia.StorageSettingId);
                    await _serviceFactory.GetStorageService(storageSetting!.StorageType)
                        .DeleteFileAsync(documentChunk.Url, storageSetting.JsonValue);
                }
                _sessionMediaChunkRepository.RemoveRange(mediaChunks);
            }
            // Chunk rows and the media record are removed in the same SaveAsync, after their
            // storage files are gone. Even when this deletion succeeds, the handler still returns
            // a 500 result, because the upload was incomplete.
            _sessionMediaRepository.Remove(sessionMedia);
            var deletedCount = await _unitOfWork.SaveAsync();
            if (deletedCount <= 0)
                return ServiceResponse<SessionMediaChunkStatus>.ReturnFailed(500,"Error While Adding Media");
            return ServiceResponse<SessionMediaChunkStatus>.ReturnFailed(500, "Upload failed: Some parts of the document were not uploaded successfully. The document has been deleted. Please try uploading it again.");
        }
        catch (Exception e)
        {
            _mediaLogger.LogError(e, "Error while marking media chunks uploaded.");
            return ServiceResponse<SessionMediaChunkStatus>.ReturnFailed(500, "Error while marking media chunks uploaded.");
        }
    }
}
