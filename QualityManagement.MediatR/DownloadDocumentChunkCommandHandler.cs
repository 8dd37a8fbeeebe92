/*
 * Returns the whole file of a document version as bytes. The version is found by DocumentVersionId
 * when one is given, otherwise by Id, as either a document's current version or a version itself.
 * A version stored in chunks is rebuilt here by downloading every chunk in index order and joining
 * them. A version stored whole is passed on through the mediator to DownloadDocumentCommand.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class DownloadDocumentChunkCommandHandler : IRequestHandler<DownloadDocumentChunkCommand, ServiceResponse<DocumentDownload>>
    {
        private readonly IDocumentVersionRepository documentVersionRepository;
        private readonly IDocumentRepository documentRepository;
        private readonly IDocumentChunkRepository documentChunkRepository;
        private readonly IStorageSettingRepository _storageSettingRepository;
        private readonly IMediator mediator;
        private readonly StorageServiceFactory _storeageServiceFactory;
        public DownloadDocumentChunkCommandHandler(IDocumentVersionRepository documentVersionRepository, IDocumentRepository documentRepository, IDocumentChunkRepository documentChunkRepository, IStorageSettingRepository _storageSettingRepository, IMediator mediator, StorageServiceFactory _storeageServiceFactory)
        {
            this.documentVersionRepository = documentVersionRepository;
            this.documentRepository = documentRepository;
            this.documentChunkRepository = documentChunkRepository;
            this._storageSettingRepository = _storageSettingRepository;
            this.mediator = mediator;
            this._storeageServiceFactory = _storeageServiceFactory;
        }
        public async Task<ServiceResponse<DocumentDownload>> Handle(DownloadDocumentChunkCommand request, CancellationToken cancellationToken)
        {
            var documentVersion = new DocumentVersion();
            // A null or empty DocumentVersionId falls through to the Id lookup.
            if (request.DocumentVersionId != null && request.DocumentVersionId != Guid.Empty)
            {
                documentVersion = await documentVersionRepository.All.Where(c => c.Id == request.DocumentVersionId).FirstOrDefaultAsync();
            }
            else
            {
                // Here Id may be a document id or a version id; when several rows qualify, the
                // first one the database returns is taken.
                documentVersion = documentVersionRepository.All.Where(c => (c.DocumentId == request.Id && c.IsCurrentVersion == true) || c.Id == request.Id).FirstOrDefault();
            }

            if (documentVersion == null)
            {
                return ServiceResponse<DocumentDownload>.ReturnFailed(404, "Document version Is not found");
            }

            var document = documentRepository.All.Where(c => c.Id == documentVersion.DocumentId).FirstOrDefault();

            // IsChunk decides the path: chunked versions are joined here, and all others go to the
            // single-file handler.
            if (documentVersion.IsChunk)
            {
                var bytes = await CombineChunkBytes(documentVersion, document);
                if (bytes == null)
                {
                    return ServiceResponse<DocumentDownload>.ReturnFailed(404, "File not found.");
                }

                // FileName comes from the document's Url, not the version's, and no DocumentNumber
                // is set on this path.
                return ServiceResponse<DocumentDownload>.ReturnResultWith200(new DocumentDownload
                {
                    Data = bytes,
                    ContentType = FileHelper.GetMimeTypeByExtension(documentVersion.Extension),
                    FileName = document.Url
                });

            }
            else
            {
                // The resolved version's id is sent with IsVersion false, and that handler's query
                // accepts it as a version id.
                var command = new DownloadDocumentCommand
                {
                    Id = documentVersion.Id,
                    IsVersion = false
                };
                return await mediator.Send(command);
            }
        }

        /// <summary>
        /// Returns null when the storage setting or any chunk's bytes are missing, which the caller
        /// turns into a 404; with no chunk rows it returns an empty array.
        /// </summary>
        private async Task<byte[]> CombineChunkBytes(DocumentVersion documentVersion, Document document)
        {
            // The storage setting, Key and IV all come from the document, not from the version.
            var storeageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(document.StorageSettingId);
            if (storeageSetting == null) { return null; }
            IStorageService storageService = _storeageServiceFactory.GetStorageService(storeageSetting.StorageType);

            // Ordering by ChunkIndex makes the joined bytes follow index order: chunks 0, 1 and 2
            // of 5, 5 and 1 MB give one 11 MB array.
            var chunks = await documentChunkRepository.All.Where(c => c.DocumentVersionId == documentVersion.Id).OrderBy(c => c.ChunkIndex).ToListAsync();

            // Create a list to store the bytes of each file part
            List<byte[]> lstBytes = new List<byte[]>();

            foreach (var chunk in chunks)
            {
                var data = await storageService.DownloadFileAsync(chunk.Url, storeageSetting.JsonValue, document.Key, document.IV);
                // A single missing chunk abandons the whole file rather than returning a truncated
                // one.
                if (data.FileBytes == null) { return null; }
                lstBytes.Add(data.FileBytes);
            }


            // Combine all the parts into a single byte array
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Every part is held in memory, first in the list and then in the stream, so the
                // peak is about twice the file size.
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
