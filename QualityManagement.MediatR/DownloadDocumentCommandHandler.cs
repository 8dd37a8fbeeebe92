/*
 * Downloads a document version stored as a single file and returns its bytes with the MIME type,
 * the stored Url as file name and the document's number. The version row gives the Url, Key and
 * IV, and the document row gives the storage setting and the number.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// The whole file of a document version that is stored in one piece: Id names the version,
    /// or, unless IsVersion, the document whose current version is meant.
    /// </summary>
    public class DownloadDocumentCommandHandler : IRequestHandler<DownloadDocumentCommand, ServiceResponse<DocumentDownload>>
    {
        private readonly IDocumentVersionRepository _documentVersionRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly IStorageSettingRepository _storageSettingRepository;
        private readonly StorageServiceFactory _storageServiceFactory;

        public DownloadDocumentCommandHandler(IDocumentVersionRepository documentVersionRepository, IDocumentRepository documentRepository,
            IStorageSettingRepository storageSettingRepository, StorageServiceFactory storageServiceFactory)
        {
            _documentVersionRepository = documentVersionRepository;
            _documentRepository = documentRepository;
            _storageSettingRepository = storageSettingRepository;
            _storageServiceFactory = storageServiceFactory;
        }

        public async Task<ServiceResponse<DocumentDownload>> Handle(DownloadDocumentCommand request, CancellationToken cancellationToken)
        {
            // With IsVersion true only an exact version id matches; with it false, Id may also
            // name a document whose current version then qualifies. The first matching row is
            // taken.
            var documentVersion = await _documentVersionRepository.All
                .Where(c => c.Id == request.Id || (!request.IsVersion && c.DocumentId == request.Id && c.IsCurrentVersion))
                .FirstOrDefaultAsync(cancellationToken);
            // A missing version and a missing document both end in the same 404.
            var document = documentVersion == null ? null : await _documentRepository.FindAsync(documentVersion.DocumentId);
            if (document == null)
            {
                return ServiceResponse<DocumentDownload>.ReturnFailed(404, "Document is not found.");
            }
            // The document's storage setting, or the local one, chooses the storage service.
            var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(document.StorageSettingId);
            var file = await _storageServiceFactory.GetStorageService(storageSetting.StorageType)
                .DownloadFileAsync(documentVersion.Url, storageSetting.JsonValue, documentVersion.Key, documentVersion.IV);
            // Failure is judged by null bytes, and the storage service's ErrorMessage becomes the
            // 404 text.
            if (file.FileBytes == null)
            {
                return ServiceResponse<DocumentDownload>.ReturnFailed(404, file.ErrorMessage);
            }
            return ServiceResponse<DocumentDownload>.ReturnResultWith200(new DocumentDownload
            {
                Data = file.FileBytes,
                ContentType = FileHelper.GetMimeTypeByExtension(documentVersion.Extension),
                FileName = documentVersion.Url,
                DocumentNumber = document.DocumentNumber
            });
        }
    }
}
