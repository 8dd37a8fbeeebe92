/*
 * Returns one stored chunk of a risk attachment, chosen by attachment id and chunk index, as
 * Base64 text with its MIME type. The attachment row supplies the storage setting and the Key and
 * IV, and the chunk row supplies the stored Url and extension. A missing attachment, chunk or
 * setting gives a 404, and any storage error message gives a 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using QualityManagement.Repository.RiskManagment;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR;

public class DownloadRiskAttachmentChunkCommand : IRequest<ServiceResponse<Data.Dto.RiskManagement.RiskAttachmentDownload>>
{
    public Guid RiskAttachmentId { get; set; }
    /// <summary>
    /// Matched exactly against the stored ChunkIndex, so one call returns one chunk.
    /// </summary>
    public int ChunkIndex { get; set; }
}

public class DownloadRiskAttachmentChunkCommandHandler : IRequestHandler<DownloadRiskAttachmentChunkCommand, ServiceResponse<Data.Dto.RiskManagement.RiskAttachmentDownload>>
{
    private readonly IRiskAttachmentRepository _riskAttachmentRepository;
    private readonly IRiskAttachmentChunkRepository _riskAttachmentChunkRepository;
    private readonly IStorageSettingRepository _storageSettingRepository;
    private readonly StorageServiceFactory _storageServiceFactory;

    public DownloadRiskAttachmentChunkCommandHandler(IRiskAttachmentRepository _riskAttachmentRepository, IRiskAttachmentChunkRepository _riskAttachmentChunkRepository, IStorageSettingRepository _storageSettingRepository, StorageServiceFactory _storageServiceFactory)
    {
        this._riskAttachmentRepository = _riskAttachmentRepository;
        this._riskAttachmentChunkRepository = _riskAttachmentChunkRepository;
        this._storageSettingRepository = _storageSettingRepository;
        this._storageServiceFactory = _storageServiceFactory;
    }

    public async Task<ServiceResponse<Data.Dto.RiskManagement.RiskAttachmentDownload>> Handle(DownloadRiskAttachmentChunkCommand request, CancellationToken cancellationToken)
    {
        // Find runs synchronously, unlike the chunk query that follows.
        var riskAttachment = _riskAttachmentRepository.Find(request.RiskAttachmentId);
        if (riskAttachment == null) return ServiceResponse<Data.Dto.RiskManagement.RiskAttachmentDownload>.ReturnFailed(404, "RiskAttachment is not found");
        var riskAttachmentChunk = await _riskAttachmentChunkRepository.All.Where(c => c.RiskAttachmentId == request.RiskAttachmentId && c.ChunkIndex == request.ChunkIndex).FirstOrDefaultAsync();
        if (riskAttachmentChunk == null) return ServiceResponse<Data.Dto.RiskManagement.RiskAttachmentDownload>.ReturnFailed(404, "RiskAttachment Chunk is not found");
        // GetStorageSettingByIdOrLocal receives the attachment's setting id, and a null result
        // ends here with a 404.
        var setting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(riskAttachment.StorageSettingId);
        if (setting == null) return ServiceResponse<Data.Dto.RiskManagement.RiskAttachmentDownload>.ReturnFailed(404, "Storage setting not found");
        // The attachment's one Key and IV go with the download of each of its chunks.
        var res = await _storageServiceFactory.GetStorageService(setting.StorageType).DownloadFileAsync(riskAttachmentChunk.Url, setting.JsonValue, riskAttachment.Key, riskAttachment.IV);
        // Only a blank ErrorMessage counts as success; the bytes are not checked.
        if (string.IsNullOrWhiteSpace(res.ErrorMessage))
        {
            // A leading dot is added when it is absent, so "docx" and ".docx" both look up
            // ".docx".
            string extension = riskAttachmentChunk.Extension; if (!extension.StartsWith(".")) extension = "." + extension;
            // FileName is the chunk's stored Url, and ChunkIndex is returned to the caller.
            return ServiceResponse<Data.Dto.RiskManagement.RiskAttachmentDownload>.ReturnResultWith200(new()
            {
                Data = Convert.ToBase64String(res.FileBytes),
                ContentType = extension.GetMimeTypeByExtension(),
                FileName = riskAttachmentChunk.Url,
                ChunkIndex = riskAttachmentChunk.ChunkIndex
            });
        }
        return ServiceResponse<Data.Dto.RiskManagement.RiskAttachmentDownload>.ReturnFailed(500, res.ErrorMessage);
    }
}
