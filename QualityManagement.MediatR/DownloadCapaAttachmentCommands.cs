/*
 * Returns a single chunk of a CAPA attachment as Base64 text, with a MIME type derived from the
 * chunk's extension. The handler resolves the attachment, the chunk at the requested ChunkIndex
 * and the storage setting recorded on the attachment. It then asks the storage service for that
 * setting's StorageType to download the chunk's Url, passing the attachment's Key and IV. Each
 * missing lookup returns its own 404 and a storage error message becomes a 500; exceptions are not
 * caught here.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class DownloadCapaAttachmentCommand : IRequest<ServiceResponse<CapaAttachmentDownload>>
{
    public Guid CapaAttachmentId { get; set; }
    public int ChunkIndex { get; set; }
}
public class DownloadCapaAttachmentCommandHandler(
    ICapaAttachmentRepository _capaAttachmentRepository,
    ICapaAttachmentChunkRepository _capaAttachmentChunkRepository,
    IStorageSettingRepository _storageSettingRepository,
    StorageServiceFactory _storageServiceFactory
    ) : IRequestHandler<DownloadCapaAttachmentCommand, ServiceResponse<CapaAttachmentDownload>>
{
    private readonly ICapaAttachmentRepository capaAttachmentRepository = _capaAttachmentRepository;
    private readonly ICapaAttachmentChunkRepository capaAttachmentChunkRepository = _capaAttachmentChunkRepository;
    private readonly IStorageSettingRepository storageSettingRepository = _storageSettingRepository;
    private readonly StorageServiceFactory storageServiceFactory = _storageServiceFactory;

    public async Task<ServiceResponse<CapaAttachmentDownload>> Handle(DownloadCapaAttachmentCommand request, CancellationToken cancellationToken)
    {
        var capaAttachment = capaAttachmentRepository.Find(request.CapaAttachmentId);
        if (capaAttachment is null)
        {
            return ServiceResponse<CapaAttachmentDownload>.ReturnFailed(404, "CapaAttachment is not found");
        }

        // The attachment id and the index must both match, so a ChunkIndex past the last stored
        // chunk falls through to the 404 below.
        var capaAttachmentChunk = await capaAttachmentChunkRepository.All
            .Where(c => c.CapaAttachmentId == request.CapaAttachmentId && c.ChunkIndex == request.ChunkIndex)
            .FirstOrDefaultAsync();
        if (capaAttachmentChunk is null)
        {
            return ServiceResponse<CapaAttachmentDownload>.ReturnFailed(404, "CapaAttachment Chunk is not found");
        }

        var storageSetting = await storageSettingRepository.GetStorageSettingByIdOrLocal(capaAttachment.StorageSettingId);
        if (storageSetting is null)
        {
            return ServiceResponse<CapaAttachmentDownload>.ReturnFailed(404, "Storage setting not found");
        }

        var response = await storageServiceFactory.GetStorageService(storageSetting.StorageType)
            .DownloadFileAsync(capaAttachmentChunk.Url, storageSetting.JsonValue, capaAttachment.Key, capaAttachment.IV);
        // Success is judged only by an empty or whitespace ErrorMessage from the storage service,
        // not by the returned bytes.
        if (string.IsNullOrWhiteSpace(response.ErrorMessage))
        {
            string ext = capaAttachmentChunk.Extension;
            // The MIME lookup is given a dotted extension, so "pdf" becomes ".pdf" while ".pdf" is
            // left as it is.
            if (!ext.StartsWith("."))
            {
                ext = "." + ext;
            }
            // FileName carries the chunk's storage Url, and ChunkIndex echoes the chunk found, so
            // a caller can tell which part it received.
            return ServiceResponse<CapaAttachmentDownload>.ReturnResultWith200(new()
            {
                Data = Convert.ToBase64String(response.FileBytes),
                ContentType = FileHelper.GetMimeTypeByExtension(ext),
                FileName = capaAttachmentChunk.Url,
                ChunkIndex = capaAttachmentChunk.ChunkIndex
            }
            );
        }
        return ServiceResponse<CapaAttachmentDownload>.ReturnFailed(500, response.ErrorMessage);

    }
}
