/*
 * Serves one stored chunk of a course session media file. It looks up the media record, then the
 * chunk with the requested index for that media, then the storage setting the media refers to, and
 * asks the storage service for that setting's type to download the chunk. The chunk URL, the
 * setting's JSON value and the media's Key and IV go to the download call. The bytes come back
 * Base64-encoded with a MIME type taken from the chunk's extension. Each missing record yields a
 * 404, and a download error yields a 500.
 */
using MediatR;

using Microsoft.EntityFrameworkCore;

using QualityManagement.Data.Dto;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR.CourseSessionMedias.DownloadSessionMedia
{
    /// <summary>
    /// Handler for Get the Document Chunk
    /// </summary>
    public class GetCourseSessionMediaChunkCommandHandler : IRequestHandler<GetCourseSessionMediaChunkCommand, ServiceResponse<DocumentChunkDownload>>
    {
        private readonly ICourseSessionMediaChunkRepository _courseSessionMediaChunkRepository;
        private readonly ICourseSessionMediaRepository _courseSessionMediaRepository;
        /// <summary>
        /// Picks the storage service implementation that matches a storage setting's StorageType.
        /// </summary>
        private readonly StorageServiceFactory _storeageServiceFactory;
        private readonly IStorageSettingRepository _storageSettingRepository;

        /// <summary>
        /// Constructor to inject dependencies
        /// </summary>
        /// <param name="courseSessionMediaChunkRepository"></param>
        /// <param name="courseSessionMediaRepository"></param>
        /// <param name="_storeageServiceFactory"></param>
        /// <param name="storageSettingRepository"></param>
        public GetCourseSessionMediaChunkCommandHandler(ICourseSessionMediaChunkRepository courseSessionMediaChunkRepository, ICourseSessionMediaRepository courseSessionMediaRepository, StorageServiceFactory _storeageServiceFactory, IStorageSettingRepository storageSettingRepository)
        {
            this._courseSessionMediaChunkRepository = courseSessionMediaChunkRepository;
            this._courseSessionMediaRepository = courseSessionMediaRepository;
            this._storeageServiceFactory = _storeageServiceFactory;
            this._storageSettingRepository = storageSettingRepository;
        }

        /// <summary>
        /// Handler to get media chunk
        /// </summary>
        /// <param name="request"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<ServiceResponse<DocumentChunkDownload>> Handle(GetCourseSessionMediaChunkCommand request, CancellationToken cancellationToken)
        {
            //Getting the media from database
            var media = _courseSessionMediaRepository.Find(request.CourseSessionMediaId);
            // A missing media record stops the handler before any chunk or storage lookup is made.
            if (media == null)
            {
                return ServiceResponse<DocumentChunkDownload>.ReturnFailed(404, $"Document is not found");
            }

            //Getting the media chunk using media id and chunkid
            var mediaChunk = await _courseSessionMediaChunkRepository.All.Where(c => c.CourseSessionMediaId == request.CourseSessionMediaId
                                   && c.ChunkIndex == request.ChunkIndex).FirstOrDefaultAsync();
            // A chunk is matched on both the media id and ChunkIndex, so an index that this media
            // does not have returns 404.
            if (mediaChunk == null)
            {
                return ServiceResponse<DocumentChunkDownload>.ReturnFailed(404, $"Document Chunk is not found");
            }

            // A null result from this lookup is reported as 404, the same way as a missing media
            // or chunk.
            var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(media.StorageSettingId);
            if (storageSetting == null)
            {
                return ServiceResponse<DocumentChunkDownload>.ReturnFailed(404, $"Storage setting not found");
            }
            var storageService = _storeageServiceFactory.GetStorageService(storageSetting.StorageType);
            // The chunk's Url serves as the storage path, and the Key and IV come from the media
            // record, so every chunk of one media is downloaded with the same pair.
            var response = await storageService.DownloadFileAsync(mediaChunk.Url, storageSetting.JsonValue, media.Key, media.IV);
            // A blank ErrorMessage counts as success; any other text goes back to the caller with
            // status 500.
            if (string.IsNullOrWhiteSpace(response.ErrorMessage))
            {
                var extension = mediaChunk.Extension;
                // Normalizes the stored extension so the MIME lookup always receives a leading
                // dot, e.g. "mp4" becomes ".mp4" while ".mp4" is left unchanged.
                if (!extension.StartsWith("."))
                {
                    extension = $".{extension}";
                }
                // FileName is set to the chunk's Url rather than a separate name, and ChunkIndex
                // echoes the stored index of the chunk that was served.
                return ServiceResponse<DocumentChunkDownload>.ReturnResultWith200(new DocumentChunkDownload
                {
                    Data = Convert.ToBase64String(response.FileBytes),
                    ContentType = FileHelper.GetMimeTypeByExtension(extension),
                    FileName = mediaChunk.Url,
                    ChunkIndex = mediaChunk.ChunkIndex
                });
            }
            else
            {
                return ServiceResponse<DocumentChunkDownload>.ReturnFailed(500, response.ErrorMessage);
            }

        }
    }
}
