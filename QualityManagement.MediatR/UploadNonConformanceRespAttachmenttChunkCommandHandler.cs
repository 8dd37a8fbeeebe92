/*
 * Stores one chunk of a non-conformance response attachment. It checks the file, loads the parent
 * attachment, uploads the chunk through the storage service chosen by the parent's storage
 * setting, and then records the chunk as a new row. The parent supplies the extension, Key and IV
 * passed to the upload, so every chunk of one attachment is stored with the same values. Outcomes
 * are 409 for no file, 404 for an unknown parent, 422 when storage returns no file name, 500 on a
 * failed save or any logged exception, and otherwise 200 with the mapped chunk.
 */
namespace QualityManagement.MediatR
{
    using MediatR;
    using Microsoft.Extensions.Logging;
    using AutoMapper;
    using QualityManagement.Common.UnitOfWork;
    using QualityManagement.Data;
    using QualityManagement.Data.Dto;
    using QualityManagement.Data.Entities;
    using QualityManagement.Domain;
    using QualityManagement.Helper;
    using QualityManagement.Repository;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public class UploadNonConformanceRespAttachmenttChunkCommandHandler : IRequestHandler<UploadNonConformanceRespAttachmenttChunkCommand, ServiceResponse<NonConformanceRespAttachmentChunkDto>>
    {
        private INonConformanceResponseAttachmentChunkRepository _nonConformanceResponseAttachmentChunkRepository;

        private INonConformanceRespAttachmentRepository _nonConformanceRespAttachmentRepository;

        private IStorageSettingRepository _storageSettingRepository;

        private StorageServiceFactory _storeageServiceFactory;

        private IUnitOfWork<QMSDbContext> _uow;

        private IMapper _mapper;

        private ILogger<UploadNonConformanceRespAttachmenttChunkCommandHandler> _logger;

        public UploadNonConformanceRespAttachmenttChunkCommandHandler(INonConformanceResponseAttachmentChunkRepository _nonConformanceResponseAttachmentChunkRepository, INonConformanceRespAttachmentRepository nonConformanceRespAttachmentRepository, IStorageSettingRepository _storageSettingRepository, StorageServiceFactory _storeageServiceFactory, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, ILogger<UploadNonConformanceRespAttachmenttChunkCommandHandler> logger)
        {
            this._nonConformanceResponseAttachmentChunkRepository = _nonConformanceResponseAttachmentChunkRepository;
            this._nonConformanceRespAttachmentRepository = nonConformanceRespAttachmentRepository;
            this._storageSettingRepository = _storageSettingRepository;
            this._storeageServiceFactory = _storeageServiceFactory;
            this._uow = _uow;
            this._mapper = _mapper;
            this._logger = logger;
        }

        public async Task<ServiceResponse<NonConformanceRespAttachmentChunkDto>> Handle(UploadNonConformanceRespAttachmenttChunkCommand request, CancellationToken cancellationToken)
        {
            try
            {
                if (request.File is null)
                {
                    return ServiceResponse<NonConformanceRespAttachmentChunkDto>.ReturnFailed(409, "Please select the file.");
                }

                // Synchronous lookup by the request's parent id; a miss stops the request before
                // any storage call.
                var ncAttach = _nonConformanceRespAttachmentRepository.Find(request.NonConformanceRespAttachmentId);

                if (ncAttach is null)
                {
                    return ServiceResponse<NonConformanceRespAttachmentChunkDto>.ReturnFailed(404, "Document not found.");
                }

                // The setting is resolved from the parent's StorageSettingId, and its StorageType
                // picks the service from the factory.
                var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(ncAttach.StorageSettingId);

                var response = await _storeageServiceFactory.GetStorageService(storageSetting.StorageType).UploadFileChunkAsync(request.File, storageSetting, ncAttach.Extension, ncAttach.Key, ncAttach.IV);

                // A null or empty FileName from the upload is treated as a storage configuration
                // problem, and no row is written.
                if (String.IsNullOrEmpty(response.FileName))
                {
                    return ServiceResponse<NonConformanceRespAttachmentChunkDto>.Return422("Settings are not properly setup.");
                }
                // ChunkIndex, Extension and Size come from the request rather than the parent, and
                // Url keeps the name the storage service returned for this chunk.
                var entity = new NonConformanceRespAttachmentChunk()
                {
                    Id = Guid.NewGuid(),
                    ChunkIndex = request.ChunkIndex,
                    NonConformanceRespAttachmentId = request.NonConformanceRespAttachmentId,
                    Extension = request.Extension,
                    Size = request.Size,
                    Url = response.FileName
                };

                _nonConformanceResponseAttachmentChunkRepository.Add(entity);

                // The upload has already happened when this save runs, so a failed or throwing
                // save leaves the stored chunk without a matching row.
                var status = await this._uow.SaveAsync(cancellationToken);
                if (status < 0)
                {
                    return ServiceResponse<NonConformanceRespAttachmentChunkDto>.ReturnFailed(500, "Error While Added Document");
                }
                return ServiceResponse<NonConformanceRespAttachmentChunkDto>.ReturnResultWith200(_mapper.Map<NonConformanceRespAttachmentChunkDto>(entity));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while storing NonConformanceRespAttachmentChunk.");

                return ServiceResponse<NonConformanceRespAttachmentChunkDto>.Return500("Error while storing NonConformanceRespAttachmentChunk");
            }
        }
    }
}
