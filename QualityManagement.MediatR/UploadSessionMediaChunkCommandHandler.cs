/*
 * Stores one chunk of a course session media upload. The handler checks that a file was sent and
 * that the parent media exists, then resolves that media's storage setting. It hands the chunk to
 * the storage service matching the setting's type and records a chunk row that points at the
 * stored file name. Every outcome, including thrown exceptions, comes back as a ServiceResponse
 * instead of an exception.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class UploadSessionMediaChunkCommandHandler : IRequestHandler<UploadSessionMediaChunkCommand, ServiceResponse<CourseSessionMediaChunkDto>>
    {
        private ICourseSessionMediaRepository _courseSessionMediaRepository;
        private IStorageSettingRepository _storageSettingRepository;
        private StorageServiceFactory _storeageServiceFactory;
        private ICourseSessionMediaChunkRepository _courseSessionMediaChunkRepository;
        private IUnitOfWork<QMSDbContext> _uow;
        private IMapper _mapper;
        private ILogger<UploadSessionMediaChunkCommandHandler> _logger;
        /// <summary>
        /// Several parameters share their field's name, so those assignments need this. to reach
        /// the field; without it the parameter would be assigned to itself and the field left null.
        /// </summary>
        public UploadSessionMediaChunkCommandHandler(ICourseSessionMediaRepository courseSessionMediaRepository, IStorageSettingRepository _storageSettingRepository, StorageServiceFactory _storeageServiceFactory, ICourseSessionMediaChunkRepository courseSessionMediaChunkRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, ILogger<UploadSessionMediaChunkCommandHandler> logger)
        {
            _courseSessionMediaRepository = courseSessionMediaRepository;
            this._storageSettingRepository = _storageSettingRepository;
            this._storeageServiceFactory = _storeageServiceFactory;
            _courseSessionMediaChunkRepository = courseSessionMediaChunkRepository;
            this._uow = _uow;
            this._mapper = _mapper;
            _logger = logger;
        }

        public async Task<ServiceResponse<CourseSessionMediaChunkDto>> Handle(UploadSessionMediaChunkCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // A missing file is rejected with 409 before any lookup or storage work.
                if (request.File == null)
                {
                    return ServiceResponse<CourseSessionMediaChunkDto>.ReturnFailed(409, "Please select the file.");
                }
                // An unknown CourseSessionMediaId gives 404, and nothing is uploaded.
                var sessionMedia = _courseSessionMediaRepository.Find(request.CourseSessionMediaId);
                if (sessionMedia == null)
                {
                    return ServiceResponse<CourseSessionMediaChunkDto>.ReturnFailed(404, "Document not found.");
                }
                // The setting comes from the media's StorageSettingId rather than from the
                // request, and its StorageType picks the service returned by the factory.
                var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(sessionMedia.StorageSettingId);
                // Extension, Key and IV are taken from the parent media record, not from the
                // request.
                var result = await _storeageServiceFactory.GetStorageService(storageSetting.StorageType).UploadFileChunkAsync(request.File, storageSetting, sessionMedia.Extension, sessionMedia.Key, sessionMedia.IV);
                // An empty FileName from the storage service is treated as a setup problem (422),
                // and no chunk row is written.
                if (string.IsNullOrEmpty(result.FileName))
                {
                    return ServiceResponse<CourseSessionMediaChunkDto>.Return422("Settings are not properly setup.");
                }

                // Each call adds one row. A file sent as three chunks numbered 0, 1 and 2 yields
                // three rows with those ChunkIndex values, all with TotalChunk 3 and the same
                // CourseSessionMediaId. Url holds the stored file name, while Extension here comes
                // from the request.
                var chunk = new CourseSessionMediaChunk()
                {
                    Id = Guid.NewGuid(),
                    ChunkIndex = request.ChunkIndex,
                    CourseSessionMediaId = sessionMedia.Id,
                    Extension = request.Extension,
                    Size = request.Size,
                    Url = result.FileName,
                    TotalChunk = request.TotalChunks
                };

                _courseSessionMediaChunkRepository.Add(chunk);
                // If the save reports no written rows the answer is 500, even though the chunk has
                // already been sent to storage.
                if (await _uow.SaveAsync() <= 0)
                {
                    return ServiceResponse<CourseSessionMediaChunkDto>.ReturnFailed(500, "Error While Added Document");
                }

                var response = _mapper.Map<CourseSessionMediaChunkDto>(chunk);
                // This is set after mapping, so the DTO carries the parent media id whatever the
                // mapping does.
                response.CourseSessionMediaId = sessionMedia.Id;

                return ServiceResponse<CourseSessionMediaChunkDto>.ReturnResultWith200(response);
            }
            catch (Exception ex)
            {
                // Any exception from the lookup, the upload or the save is logged and turned into
                // a 500 response.
                _logger.LogError(ex, "Error while storing media.");
                return ServiceResponse<CourseSessionMediaChunkDto>.Return500("Error while storing media");
            }
        }
    }
}
