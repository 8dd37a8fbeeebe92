/*
 * Serves a file reached through a shareable link code. Handle resolves the code through
 * GetLinkInfoByCodeQuery and rejects expired links. For links that have a password, it also
 * rejects any password that CheckDocumentLinkPasswordCommand refuses. It then picks a document
 * version: chunked versions are rebuilt here by CombineChunkBytes, and other versions are handed
 * to DownloadDocumentCommand. Every refusal is returned as a 404 failure.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class DownloadSharedDocumentCommandHandler : IRequestHandler<DownloadSharedDocumentCommand, ServiceResponse<DocumentDownload>>
    {
        private readonly IMediator _mediator;
        private readonly IDocumentRepository _documentRepository;
        private readonly IDocumentVersionRepository _documentVersionRepository;
        private readonly IDocumentChunkRepository _documentChunkRepository;
        private readonly IStorageSettingRepository _storageSettingRepository;
        private readonly StorageServiceFactory _storeageServiceFactory;
        public DownloadSharedDocumentCommandHandler(IMediator mediator, IDocumentRepository documentRepository, IDocumentVersionRepository documentVersionRepository, IDocumentChunkRepository documentChunkRepository, IStorageSettingRepository _storageSettingRepository, StorageServiceFactory _storeageServiceFactory)
        {
            _mediator = mediator;
            _documentRepository = documentRepository;
            _documentVersionRepository = documentVersionRepository;
            _documentChunkRepository = documentChunkRepository;
            this._storageSettingRepository = _storageSettingRepository;
            this._storeageServiceFactory = _storeageServiceFactory;
        }
        public async Task<ServiceResponse<DocumentDownload>> Handle(DownloadSharedDocumentCommand request, CancellationToken cancellationToken)
        {
            //get link info
            GetLinkInfoByCodeQuery query = new GetLinkInfoByCodeQuery();
            query.Code = request.Code;
            var responeLinkInfo = await _mediator.Send(query);
            // A failed lookup and a successful one without data are treated alike, passing on the
            // lookup's own errors.
            if (!responeLinkInfo.Success || responeLinkInfo.Data == null)
            {
                return ServiceResponse<DocumentDownload>.ReturnFailed(404, responeLinkInfo.Errors);
            }
            var link = responeLinkInfo.Data;

            if (link.IsLinkExpired)
            {
                return ServiceResponse<DocumentDownload>.ReturnFailed(404, "Link is expired");
            }

            // The && short-circuits, so the password command is only sent for links that have a
            // password; a wrong password is also reported as 404.
            if (link.HasPassword && !await _mediator.Send(new CheckDocumentLinkPasswordCommand { Id = link.Id, Password = request.Password }))
            {
                return ServiceResponse<DocumentDownload>.ReturnFailed(404, "Invalid password");
            }


            // Matches either the current version of the linked document or a version whose own Id
            // equals the link's DocumentId, so the stored Id is accepted as either kind;
            // FirstOrDefault keeps whichever row comes back first.
            var documentVersion = _documentVersionRepository.All.Where(c => (c.DocumentId == link.DocumentId && c.IsCurrentVersion) || c.Id == link.DocumentId).FirstOrDefault();
            if (documentVersion == null)
            {
                return ServiceResponse<DocumentDownload>.ReturnFailed(404, "Document version Is not found");
            }
            var document = _documentRepository.All.Where(c => c.Id == documentVersion.DocumentId).FirstOrDefault();

            // The chunked result takes its content type from the version's extension and its file
            // name from the document's Url.
            if (documentVersion.IsChunk)
            {
                var bytes = await CombineChunkBytes(documentVersion, document);
                // Null means the storage setting or some chunk could not be fetched; an empty
                // chunk list instead yields an empty array and a 200.
                if (bytes == null)
                {
                    return ServiceResponse<DocumentDownload>.ReturnFailed(404, "File not found.");
                }

                return ServiceResponse<DocumentDownload>.ReturnResultWith200(new DocumentDownload
                {
                    Data = bytes,
                    ContentType = FileHelper.GetMimeTypeByExtension(documentVersion.Extension),
                    FileName = document.Url,
                    DocumentNumber = document.DocumentNumber
                });

            }
            else
            {
                //download document
                DownloadDocumentCommand downloadCommand = new DownloadDocumentCommand()
                {
                    Id = link.DocumentId,
                    IsVersion = false,
                };
                // This branch downloads by link.DocumentId with IsVersion false rather than by the
                // version found above, and returns that response unchanged.
                return await _mediator.Send(downloadCommand);
            }





        }

        /// <summary>
        /// Returns the chunks of documentVersion joined in ChunkIndex order, or null when no
        /// storage setting is found for the document or any chunk download gives no bytes.
        /// </summary>
        private async Task<byte[]> CombineChunkBytes(DocumentVersion documentVersion, Document document)
        {
            //get setting of storage
            var storeageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(document.StorageSettingId);
            if (storeageSetting == null)
            {
                return null;
            }

            //init storage service
            var storageService = _storeageServiceFactory.GetStorageService(storeageSetting.StorageType);

            // Ordering by ChunkIndex keeps the joined bytes in file order; chunk 0 with 3 bytes
            // and chunk 1 with 2 bytes give a 5-byte result with chunk 0's bytes first.
            var lstDocumentChunk = await _documentChunkRepository.All.Where(c => c.DocumentVersionId == documentVersion.Id)
                                    .OrderBy(c => c.ChunkIndex)
                                    .ToListAsync();

            //download from storage
            List<byte[]> lstBytes = new List<byte[]>();

            foreach (var itemChunk in lstDocumentChunk)
            {

                // Each chunk is fetched with the setting's JsonValue and the document's Key and
                // IV; one missing chunk abandons the whole file rather than returning part of it.
                var responeDownloadChunk = await storageService.DownloadFileAsync(itemChunk.Url, storeageSetting.JsonValue, document.Key, document.IV);
                if (responeDownloadChunk.FileBytes == null)
                {
                    return null;
                }

                lstBytes.Add(responeDownloadChunk.FileBytes);
            }


            // Chunks are written only after every download has succeeded, and they go into the
            // stream in list order.
            using (var stream = new MemoryStream())
            {
                foreach (var b in lstBytes)
                {
                    stream.Write(b, 0, b.Length);
                }

                return stream.ToArray();
            }
        }
    }
}
