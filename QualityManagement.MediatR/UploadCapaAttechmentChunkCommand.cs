/*
 * Stores one chunk of a CAPA attachment upload. The handler requires a file and an existing
 * CapaAttachment. It uploads the chunk through the storage service chosen by the attachment's
 * storage setting, using the attachment's Extension, Key and IV, and then records a
 * CapaAttachmentChunk row whose Url is the stored file name. Completion is checked separately by
 * MarkCapaAttachmentChunksUploadedCommandhandler, which counts these rows against the attachment's
 * TotalChunk.
 */
using FluentValidation;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using QualityManagement.Data.Dto;


namespace QualityManagement.MediatR
{
    #region Command
    public class UploadCapaAttechmentChunkCommand : IRequest<ServiceResponse<CapaAttachmentChunkDto>>
    {
        public IFormFile File { get; set; }
        /// <summary>
        /// Copied to the chunk row as sent; the handler does not check it against TotalChunk or
        /// earlier chunks.
        /// </summary>
        public int ChunkIndex { get; set; }
        public long Size { get; set; }
        /// <summary>
        /// Saved on the chunk row only; the upload itself uses the parent attachment's Extension.
        /// </summary>
        public string Extension { get; set; }
        /// <summary>
        /// Must be non-empty under UploadCapaAttechmentChunkCommandValidator and must name an
        /// existing attachment.
        /// </summary>
        public Guid CapaAttachmentId { get; set; }
    }

    #endregion

    /// <summary>
    /// This is Class for UploadCapaAttechmentChunkCommandHandler that Handles UploadCapaAttechmentChunkCommand
    /// </summary>
    public class UploadCapaAttechmentChunkCommandHandler : IRequestHandler<UploadCapaAttechmentChunkCommand, ServiceResponse<CapaAttachmentChunkDto>>
    {
        private readonly ICapaAttachmentRepository _capaAttachmentRepository;
        private readonly ICapaAttachmentChunkRepository _capaAttachmentChunkRepository;
        private readonly IStorageSettingRepository _storageSettingRepository;
        private readonly StorageServiceFactory _storageServiceFactory;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<UploadCapaAttechmentChunkCommandHandler> _logger;

        public UploadCapaAttechmentChunkCommandHandler(ICapaAttachmentRepository _capaAttachmentRepository,
             ICapaAttachmentChunkRepository _capaAttachmentChunkRepository,
            IStorageSettingRepository _storageSettingRepository,
            StorageServiceFactory _storageServiceFactory,
            IMapper _mapper, IUnitOfWork<QMSDbContext> _uow,
            ILogger<UploadCapaAttechmentChunkCommandHandler> _logger)
        {
            this._capaAttachmentRepository = _capaAttachmentRepository;
            this._capaAttachmentChunkRepository = _capaAttachmentChunkRepository;
            this._storageSettingRepository = _storageSettingRepository;
            this._storageServiceFactory = _storageServiceFactory;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<CapaAttachmentChunkDto>> Handle(UploadCapaAttechmentChunkCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // A missing file gets a 409 response before any lookup is made.
                if (request.File == null)
                {
                    return ServiceResponse<CapaAttachmentChunkDto>.ReturnFailed(409, $"Please select the file.");
                }
                // Synchronous lookup by key; its StorageSettingId, Extension, Key and IV drive the
                // upload.
                var existCapaAttachment = _capaAttachmentRepository.Find(request.CapaAttachmentId);
                if (existCapaAttachment == null)
                {
                    return ServiceResponse<CapaAttachmentChunkDto>.Return404("CapaAttachment not found");
                }
                var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(existCapaAttachment.StorageSettingId);
                // The chunk file is written before the row is added; the returned FileName becomes
                // the row's Url.
                var uploadResult = await _storageServiceFactory.GetStorageService(storageSetting.StorageType).UploadFileChunkAsync(request.File, storageSetting, existCapaAttachment.Extension, existCapaAttachment.Key, existCapaAttachment.IV);
                // A null or empty FileName means the storage service produced no file; this is
                // reported as 422 and no row is added.
                if (string.IsNullOrEmpty(uploadResult.FileName))
                {
                    return ServiceResponse<CapaAttachmentChunkDto>.Return422("Settings are not properly setup.");
                }

                // Each call adds a new row, even for a ChunkIndex already stored, so repeated
                // uploads raise the count that the completion check compares with TotalChunk.
                var capaAttachmentChunk = new CapaAttachmentChunk
                {
                    Id = Guid.NewGuid(),
                    ChunkIndex = request.ChunkIndex,
                    CapaAttachmentId = request.CapaAttachmentId,
                    Extension = request.Extension,
                    Size = request.Size,
                    Url = uploadResult.FileName,
                };
                _capaAttachmentChunkRepository.Add(capaAttachmentChunk);
                var result = await _uow.SaveAsync(cancellationToken);
                // Only a negative save result is treated as failure.
                if (result < 0)
                {
                    return ServiceResponse<CapaAttachmentChunkDto>.ReturnFailed(500, "Error While Added Document");
                }
                // Returns the mapped chunk, including its new Id and Url.
                return ServiceResponse<CapaAttachmentChunkDto>.ReturnResultWith200(_mapper.Map<CapaAttachmentChunkDto>(capaAttachmentChunk));
            }
            catch (Exception ex)
            {
                // Storage, lookup and save exceptions all end in the same 500 message.
                _logger.LogError(ex, "Error while storing CapaAttachmentChunk");
                return ServiceResponse<CapaAttachmentChunkDto>.Return500("Error while storing CapaAttachmentChunk.");
            }
        }
    }
}
