/*
 * Stores one uploaded chunk of an audit response attachment. The handler checks that a file was
 * sent and loads the parent attachment record. It fetches the storage setting for the attachment's
 * StorageSettingId and uses the factory to pick a storage service by that setting's type. It then
 * uploads the chunk with the attachment's extension, Key and IV. When the service returns a file
 * name, a chunk row holding the index, size and that name is saved. Each failure path returns a
 * status code response rather than throwing.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR;

/// <summary>
/// The chunk row copies ChunkIndex, Size and Extension from this command. The upload itself uses
/// the parent attachment's extension.
/// </summary>
public class UploadAuditResponseAttachmenttChunkCommand : IRequest<ServiceResponse<AuditResponseAttachmentChunkDto>>
{
    public IFormFile File { get; set; }
    public int ChunkIndex { get; set; }
    public long Size { get; set; }
    public string Extension { get; set; }
    public int TotalChunks { get; set; }
    public Guid AuditResponseAttachmentId { get; set; }
}

public class UploadAuditResponseAttachmenttChunkCommandHandler : IRequestHandler<UploadAuditResponseAttachmenttChunkCommand, ServiceResponse<AuditResponseAttachmentChunkDto>>
{
    private IAuditResponseAttachmentChunkRepository _auditResponseAttachmentChunkRepository;
    private IAuditResponseAttachmentRepository _auditResponseAttachmentRepository;
    private IStorageSettingRepository _storageSettingRepository;
    private StorageServiceFactory _storeageServiceFactory;
    private IUnitOfWork<QMSDbContext> _uow;
    private IMapper _mapper;
    private ILogger<UploadNonConformanceRespAttachmenttChunkCommandHandler> _logger;
    public UploadAuditResponseAttachmenttChunkCommandHandler(IAuditResponseAttachmentChunkRepository auditResponseAttachmentChunkRepository, IAuditResponseAttachmentRepository auditResponseAttachmentRepository, IStorageSettingRepository _storageSettingRepository, StorageServiceFactory _storeageServiceFactory, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, ILogger<UploadNonConformanceRespAttachmenttChunkCommandHandler> logger)
    {
        _auditResponseAttachmentChunkRepository = auditResponseAttachmentChunkRepository;
        _auditResponseAttachmentRepository = auditResponseAttachmentRepository;
        this._storageSettingRepository = _storageSettingRepository;
        this._storeageServiceFactory = _storeageServiceFactory;
        this._uow = _uow;
        this._mapper = _mapper;
        _logger = logger;
    }
    public async Task<ServiceResponse<AuditResponseAttachmentChunkDto>> Handle(UploadAuditResponseAttachmenttChunkCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // This check runs before any lookup, so a request without a file gets 409 and touches
            // nothing.
            if (request.File == null)
                return ServiceResponse<AuditResponseAttachmentChunkDto>.ReturnFailed(409, "Please select the file.");

            // An unknown attachment id yields 404 before any storage call is made.
            var auditResponseAttachment = _auditResponseAttachmentRepository.Find(request.AuditResponseAttachmentId);

            if (auditResponseAttachment == null)
                return ServiceResponse<AuditResponseAttachmentChunkDto>.ReturnFailed(404, "Document not found.");

            var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(auditResponseAttachment.StorageSettingId);

            // Key and IV come from the parent attachment, so every chunk of one attachment is
            // uploaded with the same values.
            var returnedChunk = await _storeageServiceFactory.GetStorageService(storageSetting.StorageType).UploadFileChunkAsync(request.File, storageSetting, auditResponseAttachment.Extension, auditResponseAttachment.Key, auditResponseAttachment.IV);

            // An empty or null file name from the storage service skips the save and falls through
            // to the 422 response.
            if (!string.IsNullOrEmpty(returnedChunk.FileName))
            {
                var entity = new AuditResponseAttachmentChunk
                {
                    Id = Guid.NewGuid(),
                    ChunkIndex = request.ChunkIndex,
                    AuditResponseAttachmentId = request.AuditResponseAttachmentId,
                    Extension = request.Extension,
                    Size = request.Size,
                    Url = returnedChunk.FileName
                };
                _auditResponseAttachmentChunkRepository.Add(entity);

                // A negative save result gives 500. Otherwise the new chunk is returned as a DTO
                // with status 200.
                if (await _uow.SaveAsync(cancellationToken) < 0)
                    return ServiceResponse<AuditResponseAttachmentChunkDto>.ReturnFailed(500, "Error While Added Document");

                return ServiceResponse<AuditResponseAttachmentChunkDto>.ReturnResultWith200(_mapper.Map<AuditResponseAttachmentChunkDto>(entity));
            }
            return ServiceResponse<AuditResponseAttachmentChunkDto>.Return422("Settings are not properly setup.");
        }
        catch (Exception ex)
        {
            // Errors thrown by storage or the database are logged and returned as 500.
            _logger.LogError(ex, "Error while storing AuditResponseAttachmentChunk.");
            return ServiceResponse<AuditResponseAttachmentChunkDto>.Return500("Error while storing AuditResponseAttachmentChunk");
        }
    }

}
