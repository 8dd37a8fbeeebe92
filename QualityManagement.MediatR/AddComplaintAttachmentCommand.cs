/*
 * Creates the database record for a new complaint attachment, without storing any file content.
 * The handler first checks that the complaint exists. It then loads a storage setting and attaches
 * a fresh encryption key and IV when that setting enables encryption. It stamps the uploader and
 * the UTC upload time, saves through the unit of work and returns the mapped DTO with 201. The
 * download handlers later read the stored StorageSettingId, Key and IV from this record. A
 * FluentValidation validator rejects requests that have an empty complaint id.
 */
using AutoMapper;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Logging;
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

namespace QualityManagement.MediatR
{
    /// <summary>
    /// AutoMapper turns this request into the ComplaintAttachment entity, so any property added
    /// here also needs a matching mapping.
    /// </summary>
    public class AddComplaintAttachmentCommand : IRequest<ServiceResponse<ComplaintAttachmentDto>>
    {
        public Guid ComplaintId { get; set; }
        public string? FileName { get; set; }
        public long FileSize { get; set; }
        public string? Extension { get; set; }
        public string? Description { get; set; }
        public int TotalChunk { get; set; }
    }

    public class AddComplaintAttachmentCommandHandler : IRequestHandler<AddComplaintAttachmentCommand, ServiceResponse<ComplaintAttachmentDto>>
    {
        private IComplaintRepository _complaintRepository;
        private IComplaintAttchmentRepository _complaintAttchmentRepository;
        private IMapper _mapper;
        private IUnitOfWork<QMSDbContext> _uow;
        private ILogger<AddComplaintAttachmentCommandHandler> _logger;
        private UserInfoToken _userInfoToken;
        private IStorageSettingRepository _storageSettingRepository;

        public AddComplaintAttachmentCommandHandler(IComplaintRepository _complaintRepository, IComplaintAttchmentRepository _complaintAttchmentRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<AddComplaintAttachmentCommandHandler> _logger, UserInfoToken userInfoToken, IStorageSettingRepository _storageSettingRepository)
        {
            this._complaintRepository = _complaintRepository;
            this._complaintAttchmentRepository = _complaintAttchmentRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
            _userInfoToken = userInfoToken;
            this._storageSettingRepository = _storageSettingRepository;
        }

        public async Task<ServiceResponse<ComplaintAttachmentDto>> Handle(AddComplaintAttachmentCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The complaint lookup runs first, so an unknown complaint returns 404 before any
                // storage lookup or key generation.
                var entityExit = await _complaintRepository.FindAsync(request.ComplaintId);
                if (entityExit is null)
                {
                    return ServiceResponse<ComplaintAttachmentDto>.Return404("Complaint not found");
                }
                // This is called without an id. The returned setting's Id is stored on the
                // attachment, and its EnableEncryption flag decides whether the key and IV are
                // kept.
                StorageSetting storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal();

                // A key and IV are generated on every call but are kept only when encryption is
                // enabled. Otherwise both stay null, and the download path later passes those
                // nulls to the storage service.
                Tuple<byte[], byte[]> keyAndIV = KeyGenerator.GenerateKeyAndIV();

                var entity = _mapper.Map<ComplaintAttachment>(request);
                entity.Key = storageSetting.EnableEncryption ? keyAndIV.Item1 : null;
                entity.IV = storageSetting.EnableEncryption ? keyAndIV.Item2 : null;
                entity.StorageSettingId = storageSetting.Id;
                entity.UploadedById = _userInfoToken.Id;
                entity.UploadedDate = DateTime.UtcNow;
                _complaintAttchmentRepository.Add(entity);
                // Only a negative result from SaveAsync is treated as a failure here.
                var r = await _uow.SaveAsync(cancellationToken);
                if (r < 0)
                {
                    return ServiceResponse<ComplaintAttachmentDto>.Return500();
                }
                // The DTO is mapped from the entity after saving, so it reflects the values set
                // above.
                return ServiceResponse<ComplaintAttachmentDto>.ReturnResultWith201(_mapper.Map<ComplaintAttachmentDto>(entity));
            }
            catch (Exception ex)
            {
                // Any exception, including one from the repository or the mapper, is logged and
                // returned as a 500 with a fixed message.
                _logger.LogError(ex, "Error while saving ComplaintAttachment");

                return ServiceResponse<ComplaintAttachmentDto>.Return500("Error while saving ComplaintAttachment");
            }
        }
    }

    /// <summary>
    /// This validator checks only ComplaintId, through ValidatorHelper.GuidNotEmpty. File name,
    /// size and extension are not validated.
    /// </summary>
    public class AddComplaintAttachmentCommandValidatorL : AbstractValidator<AddComplaintAttachmentCommand>
    {
        public AddComplaintAttachmentCommandValidatorL()
        {
            RuleFor(c => c.ComplaintId).Must(c => ValidatorHelper.GuidNotEmpty(c)).WithMessage("RiskId is required");
        }
    }
}
