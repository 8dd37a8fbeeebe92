/*
 * Downloads a file stored as separate chunks and rebuilds it as one byte array returned in a
 * DocumentDownload. Handle calls DownloadChunkBytes, which looks up the storage setting with
 * GetStorageSettingByIdOrLocal and asks the factory for the storage service matching its
 * StorageType. It then downloads every chunk in ChunkIndex order with the request's Key and IV and
 * concatenates the pieces. The file name is copied from the request, and the content type is
 * derived from Extension. Any exception along the way is logged and turned into a 500 response.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class FileDownloadRequestCommand : IRequest<ServiceResponse<DocumentDownload>>
    {
        public Guid? StorageSettingId { get; set; }
        public byte[] Key { get; set; } = null;
        public byte[] IV { get; set; } = null;
        public string Extension { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Starts as an empty list, so a request with no chunks produces a zero-length array rather
        /// than failing on a null list.
        /// </summary>
        public List<FileChunk> Chunks { get; set; } = new List<FileChunk>();

    }

    public class FileChunk
    {
        public string Url { get; set; }
        public int ChunkIndex { get; set; }
    }

    public class FileDownloadRequestCommandHandler : IRequestHandler<FileDownloadRequestCommand, ServiceResponse<DocumentDownload>>
    {
        private readonly IStorageSettingRepository _storageSettingRepository;
        private readonly StorageServiceFactory _storeageServiceFactory;
        private readonly ILogger<FileDownloadRequestCommandHandler> _logger;
        public FileDownloadRequestCommandHandler(IStorageSettingRepository _storageSettingRepository, StorageServiceFactory _storeageServiceFactory, ILogger<FileDownloadRequestCommandHandler> _logger)
        {
            this._storageSettingRepository = _storageSettingRepository;
            this._storeageServiceFactory = _storeageServiceFactory;
            this._logger = _logger;
        }
        public async Task<ServiceResponse<DocumentDownload>> Handle(FileDownloadRequestCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var bytes = await DownloadChunkBytes(request);

                return ServiceResponse<DocumentDownload>.ReturnResultWith200(new DocumentDownload
                {
                    Data = bytes,
                    ContentType = FileHelper.GetMimeTypeByExtension(request.Extension),
                    FileName = request.FileName
                });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "error while getting Office PreView File Download");
                return ServiceResponse<DocumentDownload>.Return500();
            };
        }
        private async Task<byte[]> DownloadChunkBytes(FileDownloadRequestCommand request)
        {
            var storeageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(request.StorageSettingId);
            // With no storage setting, null comes back and Handle still returns a 200 response
            // whose Data is null.
            if (storeageSetting == null) { return null; }
            IStorageService storageService = _storeageServiceFactory.GetStorageService(storeageSetting.StorageType);

            // Create a list to store the bytes of each file part
            List<byte[]> lstBytes = new List<byte[]>();

            // Chunks may arrive in any order; indexes sent as 2, 0, 1 are joined as 0, 1, 2.
            // OrderBy is stable, so duplicate indexes are all kept in their sent order.
            var chunks = request.Chunks.OrderBy(c => c.ChunkIndex).ToList();

            foreach (var chunk in chunks)
            {
                // Chunks are fetched one after another, each with the same setting JSON, Key and
                // IV; an exception from any chunk ends the loop and reaches Handle's catch.
                var data = await storageService.DownloadFileAsync(chunk.Url, storeageSetting.JsonValue, request.Key, request.IV);
                lstBytes.Add(data.FileBytes);
            }


            // Combine all the parts into a single byte array
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Parts are written in sorted order, so chunks of 4, 4 and 2 bytes give a single
                // 10-byte array.
                foreach (byte[] data in lstBytes)
                {
                    memoryStream.Write(data, 0, data.Length);
                }

                // Convert the memory stream to a byte array and return it
                return memoryStream.ToArray();
            }
        }
    }
}
