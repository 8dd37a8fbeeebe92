/*
 * Stores one uploaded chunk of a complaint attachment. The handler checks that a file was sent and
 * that the parent attachment exists, then resolves that attachment's storage setting. It passes
 * the chunk to the matching storage service together with the attachment's extension, Key and IV.
 * The stored file name it gets back becomes the Url of a new chunk row, which is saved and
 * returned as a DTO. The attachment must exist before its chunks arrive, and the rows saved here
 * are what the mark-uploaded handler later counts against TotalChunk.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;


namespace QualityManagement.MediatR
{
    public class UploadComplaintAttachmentChunkCommandHandler : IRequestHandler<UploadComplaintAttachmentChunkCommand, ServiceResponse<ComplaintAttachmentChunkDto>>
    {
        private IComplaintAttchmentRepository _complaintAttchmentRepository;
        private IComplaintAttachmentChunkRepository _complaintAttachmentChunkRepository;
        private IStorageSettingRepository _storageSettingRepository;
        private StorageServiceFactory _storageServiceFactory;
        private IMapper _mapper;
        private IUnitOfWork<QMSDbContext> _uow;
        private ILogger<UploadComplaintAttachmentChunkCommandHandler> _logger;

        public UploadComplaintAttachmentChunkCommandHandler(IComplaintAttchmentRepository _complaintAttchmentRepository, IComplaintAttachmentChunkRepository _complaintAttachmentChunkRepository,
            IStorageSettingRepository _storageSettingRepository, StorageServiceFactory _storageServiceFactory,
            IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<UploadComplaintAttachmentChunkCommandHandler> _logger)
        {
            this._complaintAttchmentRepository = _complaintAttchmentRepository;
            this._complaintAttachmentChunkRepository = _complaintAttachmentChunkRepository;
            this._storageSettingRepository = _storageSettingRepository;
            this._storageServiceFactory = _storageServiceFactory;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
        }
        public async Task<ServiceResponse<ComplaintAttachmentChunkDto>> Handle(UploadComplaintAttachmentChunkCommand request, CancellationToken cancellationToken)
        {
            try
            {

                // A missing file answers 409 before any lookup or storage call.
                if (request.File == null) { return ServiceResponse<ComplaintAttachmentChunkDto>.ReturnFailed(409, "Please select the file."); }

                // The parent attachment supplies the storage setting id, extension, Key and IV
                // used for the upload; without it the handler answers 404.
                ComplaintAttachment? existComplaintAttachment = _complaintAttchmentRepository.Find(request.ComplaintAttachmentId);
                if (existComplaintAttachment is null) { return ServiceResponse<ComplaintAttachmentChunkDto>.Return404($"ComplaintAttachment not found"); }

                StorageSetting storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(existComplaintAttachment.StorageSettingId);


                // Storage receives the attachment's extension, not the request's; the request's
                // Extension is only recorded on the chunk row.
                UploadFileResponse uploadFileResponse = await _storageServiceFactory.GetStorageService(storageSetting.StorageType).UploadFileChunkAsync(request.File, storageSetting, existComplaintAttachment.Extension!, existComplaintAttachment.Key, existComplaintAttachment.IV);

                // An empty FileName from the storage service is read as unusable storage settings
                // and answered with 422, and no chunk row is saved.
                if (string.IsNullOrEmpty(uploadFileResponse.FileName))
                {
                    return ServiceResponse<ComplaintAttachmentChunkDto>.Return422("Settings are not properly setup.");
                }

                // A fresh id is generated here. ChunkIndex and Size are taken from the request as
                // sent, not measured from the file.
                ComplaintAttachmentChunk entity = new()
                {
                    Id = Guid.NewGuid(),
                    ChunkIndex = request.ChunkIndex,
                    ComplaintAttachmentId = request.ComplaintAttachmentId,
                    Extension = request.Extension,
                    Size = request.Size,
                    Url = uploadFileResponse.FileName,
                };

                _complaintAttachmentChunkRepository.Add(entity);
                // The file is already in storage at this point; a negative save result answers
                // 500.
                if (await _uow.SaveAsync(cancellationToken) < 0) { return ServiceResponse<ComplaintAttachmentChunkDto>.ReturnFailed(500, "Error While Added Document"); }
                return ServiceResponse<ComplaintAttachmentChunkDto>.ReturnResultWith200(_mapper.Map<ComplaintAttachmentChunkDto>(entity));
            }
            catch (Exception ex)
            {
                // Exceptions from the storage service or the save are logged and answered with
                // 500.
                _logger.LogError(ex, "Error while storing ComplaintAttachmentChunk");
                return ServiceResponse<ComplaintAttachmentChunkDto>.Return500($"Error while storing ComplaintAttachmentChunk.");
            }
        }
    }
}
