using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class DownloadSessionMediaCommandHandler(
    ICourseSessionMediaRepository courseSessionMediaRepository,
    StorageServiceFactory _storeageServiceFactory,
    IStorageSettingRepository _storageSettingRepository, ICourseSessionMediaChunkRepository sessionMediaChunkRepository)
    : IRequestHandler<DownloadSessionMediaCommand, ServiceResponse<SessionMediaDownloadDto?>>
{
    private readonly ICourseSessionMediaRepository _courseSessionMediaRepository = courseSessionMediaRepository;

    /// <summary>
    /// Handles the download command: resolves media by id, fetches from storage (direct or chunked), and returns binary with content type and file name.
    /// </summary>
    public async Task<ServiceResponse<SessionMediaDownloadDto?>> Handle(DownloadSessionMediaCommand request, CancellationToken cancellationToken)
    {
        var courseSessionMedia = await _courseSessionMediaRepository.All.Where(c => c.Id == request.SessionMediaId)
            .FirstOrDefaultAsync();
        if (courseSessionMedia == null)
            return ServiceResponse<SessionMediaDownloadDto?>.ReturnFailed(404, "Document  is not found");

        if (courseSessionMedia.IsChunk)
        {
            var mergedContent = await CombineChunkBytes(courseSessionMedia);
            if (mergedContent == null)
                return ServiceResponse<SessionMediaDownloadDto?>.ReturnFailed(404, "Media is not found in storage");
            var chunkResult = new SessionMediaDownloadDto()
            {
                Data = mergedContent,
                ContentType = FileHelper.GetMimeTypeByExtension(courseSessionMedia.Extension),
                FileName = courseSessionMedia.Url
            };
            return ServiceResponse<SessionMediaDownloadDto?>.ReturnResultWith200(chunkResult);
        }
        
        
        var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(courseSessionMedia!.StorageSettingId);
        if (storageSetting == null)
            return ServiceResponse<SessionMediaDownloadDto?>.ReturnFailed(404, "Storage setting not found");

        DownloadFileResponse downloadFileResponse = await _storeageServiceFactory.GetStorageService(storageSetting.StorageType).
            DownloadFileAsync(courseSessionMedia.Url, storageSetting.JsonValue, courseSessionMedia.Key, courseSessionMedia.IV);
        if (string.IsNullOrWhiteSpace(downloadFileResponse.ErrorMessage))
        {
            var result = new SessionMediaDownloadDto()
            {
                Data = downloadFileResponse.FileBytes,
                ContentType = FileHelper.GetMimeTypeByExtension(courseSessionMedia.Extension),
                FileName = courseSessionMedia.Url
            };
            return ServiceResponse<SessionMediaDownloadDto?>.ReturnResultWith200(result);
        }
        return ServiceResponse<SessionMediaDownloadDto?>.ReturnFailed(400, downloadFileResponse.ErrorMessage);
    }

    /// <summary>
    /// Reads the media’s storage setting, loads all chunk rows ordered by index, downloads each chunk’s bytes from storage (passing the media's key and IV), and concatenates into one byte array. Used only for chunked media.
    /// </summary>
    /// <param name="courseSessionMedia">Entity with IsChunk true; ChunkRepository has rows for this id.</param>
    /// <returns>Merged byte array, or null if storage setting is missing or a chunk fails to download.</returns>
    private async Task<byte[]?> CombineChunkBytes(CourseSessionMedia courseSessionMedia)
    {
        var storeageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(courseSessionMedia.StorageSettingId);
        if (storeageSetting == null)
        {
            return null;
        }

        var storageService = _storeageServiceFactory.GetStorageService(storeageSetting.StorageType);
        var chunks = await sessionMediaChunkRepository.All
            .Where(c => c.CourseSessionMediaId == courseSessionMedia.Id)
            .OrderBy(c => c.ChunkIndex).ToListAsync();
        List<byte[]> lstBytes = [];
        foreach (var chunk in chunks)
        {
            var downloadedFile = await storageService.DownloadFileAsync(chunk.Url, storeageSetting.JsonValue, courseSessionMedia.Key, courseSessionMedia.IV);
            if (!string.IsNullOrWhiteSpace(downloadedFile.ErrorMessage))
                return null;
            lstBytes.Add(downloadedFile.FileBytes);
        }
        using var memoryStream = new MemoryStream();
        foreach (var byteArray in lstBytes)
        {
            memoryStream.Write(byteArray, 0, byteArray.Length);
        }
        return memoryStream.ToArray();
    }
}
