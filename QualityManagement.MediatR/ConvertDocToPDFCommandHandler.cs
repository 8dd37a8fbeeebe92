/*
 * Produces a PDF copy of a stored document. The handler resolves the version, then its document,
 * then the storage setting. It fetches the bytes either by joining the version's chunks or by a
 * single download, converts them with LibreOffice and uploads the PDF through the same kind of
 * storage service. Each step must succeed before the next one runs: a missing record, a failed
 * download or a null conversion result ends with false. Both download helpers build the storage
 * service from the setting's StorageType and pass the document's Key and IV to every download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class ConvertDocToPDFCommandHandler : IRequestHandler<ConvertDocToPDFCommand, bool>
    {
        private IDocumentRepository _documentRepository;
        private IDocumentVersionRepository _documentVersionRepository;
        private PathHelper _pathHelper;
        private IStorageSettingRepository _storageSettingRepository;
        private readonly StorageServiceFactory _storeageServiceFactory;
        private IDocumentChunkRepository _documentChunkRepository;


        public ConvertDocToPDFCommandHandler(IDocumentRepository _documentRepository, IDocumentVersionRepository documentVersionRepository, PathHelper _pathHelper, IStorageSettingRepository _storageSettingRepository,
            StorageServiceFactory _storeageServiceFactory, IDocumentChunkRepository documentChunkRepository)
        {
            this._documentRepository = _documentRepository;
            _documentVersionRepository = documentVersionRepository;
            this._pathHelper = _pathHelper;
            this._storageSettingRepository = _storageSettingRepository;
            this._storeageServiceFactory = _storeageServiceFactory;
            _documentChunkRepository = documentChunkRepository;
        }

        public async Task<bool> Handle(ConvertDocToPDFCommand request, CancellationToken cancellationToken)
        {
            // Get DocumentVersion:
            var documentVersion = _documentVersionRepository.All.Where(c => (c.DocumentId == request.DocumentId && c.IsCurrentVersion || c.Id == request.DocumentId)).FirstOrDefault();
            // No current version of the document and no version with this id, so there is nothing
            // to convert.
            if (documentVersion == null)
            {
                return false;
            }

            // Get the document:
            var document = _documentRepository.All.Where(c => c.Id == documentVersion.DocumentId).FirstOrDefault();
            if (document == null)
            {
                return false;
            }

            // Stays null if either download path fails, which later skips both conversion and
            // upload.
            byte[] fileBytes = null;
            // settings:
            StorageSetting storeageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(document.StorageSettingId);
            // Without a storage setting, neither the storage type nor the JsonValue needed for
            // downloads and uploads is known.
            if (storeageSetting == null)
            {
                return false;
            }
            // if document version is chunk, need to combine all chunks into one file:
            if (documentVersion.IsChunk)
            {
                // combine chunks:
                fileBytes = await CombineChunkBytes(documentVersion, document, storeageSetting);
            }
            else
            {
                // Non-chunked versions are held as a single file at documentVersion.Url.
                fileBytes = await DownloadPlainFileBytes(documentVersion, document, storeageSetting);
            }

            // A null here means a chunk or the plain file could not be downloaded. An empty array
            // from a version with no chunk rows is not null, so it still goes on to the converter.
            if (fileBytes != null)
            {
                // Convert word/excel/ppt to PDF using LibreOffice CLI
                var officeConverter = new LibreOfficeService();
                // 1. convert bytes to PDF bytes:
                var pdfBytes = await officeConverter.ConvertDocToPdfAsync(fileBytes, documentVersion.Url, _pathHelper.libreOfficePath);

                // 2. Store PDF file:
                if (pdfBytes != null)
                {
                    // The PDF is written through the same storage type the source file was read
                    // from.
                    IStorageService storageService = _storeageServiceFactory.GetStorageService(storeageSetting.StorageType);
                    // Only the file name is kept and the directory part of the Url is dropped. For
                    // example, "docs/report.docx" gives "report.pdf".
                    string pdfName = Path.GetFileNameWithoutExtension(documentVersion.Url) + ".pdf";
                    // this function uses the same URL with the word file but with pdf format:
                    await storageService.UploadBytesAsync(pdfBytes, storeageSetting, pdfName);
                    // True is returned only after the upload call has completed.
                    return true;
                }
            }
            // This is reached when the download failed or the converter returned null.
            return false;
        }

        /// <summary>
        /// Combine Chunk bytes and return whole file bytes:
        /// </summary>
        /// <param name="documentVersion"></param>
        /// <param name="document"></param>
        /// <param name="storeageSetting"></param>
        /// <returns></returns>
        private async Task<byte[]> CombineChunkBytes(DocumentVersion documentVersion, Document document, StorageSetting storeageSetting)
        {
            // prepare storage service:
            IStorageService storageService = _storeageServiceFactory.GetStorageService(storeageSetting.StorageType);

            // Sorting by ChunkIndex makes the concatenation below rebuild the file in its original
            // byte order, whatever order the rows come back in.
            var lstChunks = await _documentChunkRepository.All.Where(c => c.DocumentVersionId == documentVersion.Id).OrderBy(c => c.ChunkIndex).ToListAsync();

            List<byte[]> lstBytes = new List<byte[]>();

            foreach (var chunk in lstChunks)
            {
                DownloadFileResponse fileResponse = await storageService.DownloadFileAsync(chunk.Url, storeageSetting.JsonValue, document.Key, document.IV);
                // A single missing chunk would corrupt the joined file, so the whole combine is
                // abandoned and null is returned.
                if (fileResponse.FileBytes == null)
                {
                    return null;
                }
                // Bytes are collected first and written out only after every chunk has downloaded.
                lstBytes.Add(fileResponse.FileBytes);
            }

            // combine:
            using (var ms = new MemoryStream())
            {
                // Chunks are appended end to end. For example, chunks of 3 and 2 bytes yield one
                // 5-byte array.
                foreach (var bytes in lstBytes)
                {
                    ms.Write(bytes, 0, bytes.Length);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        ///  Download plain version file only
        /// </summary>
        /// <param name="documentVersion"></param>
        /// <param name="document"></param>
        /// <param name="storeageSetting"></param>
        /// <returns></returns>
        private async Task<byte[]> DownloadPlainFileBytes(DocumentVersion documentVersion, Document document, StorageSetting storeageSetting)
        {
            // prepare storage service:
            IStorageService storageService = _storeageServiceFactory.GetStorageService(storeageSetting.StorageType);

            var response = await storageService.DownloadFileAsync(documentVersion.Url, storeageSetting.JsonValue, document.Key, document.IV);
            // Null when the storage service returned no bytes; Handle treats that as failure.
            return response.FileBytes;
        }

    }

    /// <summary>
    /// DocumentId may hold either a document id or a document version id, as the lookup in Handle
    /// accepts both.
    /// </summary>
    public class ConvertDocToPDFCommand : IRequest<bool>
    {
        public Guid DocumentId { get; set; }
    }
}
