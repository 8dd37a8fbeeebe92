/*
 * Returns one stored chunk of an audit response attachment, picked by attachment id and chunk
 * index, as Base64 text. The attachment row supplies the storage setting and the Key and IV passed
 * to the storage service, and the chunk row supplies the stored Url and extension. Each missing
 * row or setting gives a 404, and a storage error message gives a 500.
 */
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using MediatR;
using System;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;
using QualityManagement.Repository;
using Microsoft.EntityFrameworkCore;

namespace QualityManagement.MediatR;
public class DownloadAuditAttachmentCommand : IRequest<ServiceResponse<AuditAttachmentDownload>>
{
    public Guid Id { get; set; }
    public Guid Token { get; set; }
    public Guid AuditResponseAttachmentId { get; set; }
    public Guid AuditResponseAttachmentChunkId { get; set; } = Guid.Empty;
    /// <summary>
    /// Matched exactly against the stored ChunkIndex, so one call returns one chunk and the
    /// response echoes the index back.
    /// </summary>
    public int ChunkIndex { get; set; }
}

public class DownloadAuditAttachmentCommandHandler : IRequestHandler<DownloadAuditAttachmentCommand, ServiceResponse<AuditAttachmentDownload>>
{
    private IAuditResponseAttachmentRepository _auditResponseAttachmentRepository;
    private IAuditResponseAttachmentChunkRepository _auditResponseAttachmentChunkRepository;
    private IStorageSettingRepository _storageSettingRepository;
    private StorageServiceFactory _storageServiceFactory;
    public DownloadAuditAttachmentCommandHandler(IAuditResponseAttachmentRepository auditResponseAttachmentRepository, 
        IAuditResponseAttachmentChunkRepository auditResponseAttachmentChunkRepository, IStorageSettingRepository _storageSettingRepository, StorageServiceFactory _storageServiceFactory)
    {
        _auditResponseAttachmentRepository = auditResponseAttachmentRepository;
        _auditResponseAttachmentChunkRepository = auditResponseAttachmentChunkRepository;
        this._storageSettingRepository = _storageSettingRepository;
        this._storageServiceFactory = _storageServiceFactory;
    }

    public async Task<ServiceResponse<AuditAttachmentDownload>> Handle(DownloadAuditAttachmentCommand request, CancellationToken cancellationToken)
    {
       
      
            // The attachment is found synchronously by AuditResponseAttachmentId.
            var auditAttachment =  _auditResponseAttachmentRepository.Find(request.AuditResponseAttachmentId);
            if (auditAttachment == null)
            {
                return ServiceResponse<AuditAttachmentDownload>.ReturnFailed(404, "AuditAttachment is not found");
            }
            // Only the chunk with this exact index is read, so a caller wanting the whole file
            // requests each index in turn.
            var auditAttachmentChunk = await _auditResponseAttachmentChunkRepository.All
                .FirstOrDefaultAsync(c => c.AuditResponseAttachmentId == request.AuditResponseAttachmentId && c.ChunkIndex == request.ChunkIndex);
            if (auditAttachmentChunk == null)
            {
                return ServiceResponse<AuditAttachmentDownload>.ReturnFailed(404, "AuditAttachment Chunk is not found");
            }
            // Handle file storage
            var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(auditAttachment.StorageSettingId);
            // A null setting ends with a 404 before any storage service is chosen.
            if(storageSetting == null)
            {
                return ServiceResponse<AuditAttachmentDownload>.ReturnFailed(404, "Storage setting not found");
            }
            // The storage type picks the service, and the attachment's Key and IV go with the
            // download of each of its chunks.
            var response = await _storageServiceFactory.GetStorageService(storageSetting.StorageType)
                    .DownloadFileAsync(auditAttachmentChunk.Url, storageSetting.JsonValue, auditAttachment.Key, auditAttachment.IV);

        // Success is judged only by a blank ErrorMessage, not by the bytes.
        if (string.IsNullOrWhiteSpace(response.ErrorMessage))
            {


                string ext = auditAttachmentChunk.Extension;
                // The MIME lookup is given a leading dot: "pdf" becomes ".pdf", and ".pdf" stays
                // as it is.
                if (!ext.StartsWith("."))
                {
                    ext = "." + ext;

                }
                // FileName carries the chunk's stored Url, and ChunkIndex is returned so the
                // caller knows which chunk it received.
                return ServiceResponse<AuditAttachmentDownload>.ReturnResultWith200(new AuditAttachmentDownload()
                {
                    Data = Convert.ToBase64String(response.FileBytes),
                    ContentType = FileHelper.GetMimeTypeByExtension(ext),
                    FileName = auditAttachmentChunk.Url,
                    ChunkIndex = auditAttachmentChunk.ChunkIndex

                });



            }
            else
            {
                return ServiceResponse<AuditAttachmentDownload>.ReturnFailed(500, response.ErrorMessage);

            }
     

    }
}

