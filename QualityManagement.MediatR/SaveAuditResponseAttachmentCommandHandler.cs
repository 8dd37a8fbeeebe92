/*
 * Handles the command that records an attachment against an existing audit response. It first
 * checks that the audit response exists. It then reads a storage setting and maps the request onto
 * a new attachment entity, which it stamps with that setting's Id and, when the setting enables
 * encryption, a freshly generated key and IV. The entity is added through the attachment
 * repository and persisted by the unit of work, and the saved entity is mapped to a DTO returned
 * with a 201 result. Any exception is logged and turned into a 500 response.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{

    /// <summary>
    /// Command handler to save AuditResponseAttachment data.
    /// </summary>
    public class SaveAuditResponseAttachmentCommandHandler : IRequestHandler<SaveAuditResponseAttachmentCommand, ServiceResponse<AuditResponseAttachmentDto>>
    {

        private readonly IAuditResponseRepository _auditResponseRepository;
        private readonly IAuditResponseAttachmentRepository _auditResponseAttachmentRepository;
        private readonly IStorageSettingRepository _storageSettingRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow; private readonly ILogger<SaveAuditResponseAttachmentCommandHandler> _logger;
        public SaveAuditResponseAttachmentCommandHandler(IAuditResponseRepository _auditResponseRepository, IAuditResponseAttachmentRepository auditResponseAttachmentRepository, IStorageSettingRepository _storageSettingRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<SaveAuditResponseAttachmentCommandHandler> _logger)
        {
            this._auditResponseRepository = _auditResponseRepository;
            this._auditResponseAttachmentRepository = auditResponseAttachmentRepository;
            this._storageSettingRepository = _storageSettingRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<AuditResponseAttachmentDto>> Handle(SaveAuditResponseAttachmentCommand request, CancellationToken cancellationToken)
        {

            try
            {

                // A missing audit response ends the call with a 404 before any storage lookup or
                // key generation happens.
                var auditResponse = await _auditResponseRepository.FindAsync(request.AuditResponseId);
                if (auditResponse == null)
                {
                    return ServiceResponse<AuditResponseAttachmentDto>.Return404("AuditResponseAttachment not found");
                }


                var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal();

                var keys = KeyGenerator.GenerateKeyAndIV();

                var entity = _mapper.Map<AuditResponseAttachment>(request);

                // A key and IV are generated on every call but kept only when encryption is
                // enabled; otherwise both are set to null, so the attachment carries no key
                // material.
                entity.Key = storageSetting.EnableEncryption ? keys.Item1 : null;
                entity.IV = storageSetting.EnableEncryption ? keys.Item2 : null;
                entity.StorageSettingId = storageSetting.Id;

                _auditResponseAttachmentRepository.Add(entity);

                // Only a negative count from SaveAsync counts as failure; a count of zero still
                // goes on to the 201 result.
                if (await _uow.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<AuditResponseAttachmentDto>.Return500();
                }



                AuditResponseAttachmentDto result = _mapper.Map<AuditResponseAttachmentDto>(entity);

                return ServiceResponse<AuditResponseAttachmentDto>.ReturnResultWith201(result);

            }
            catch (Exception exp)
            {
                // Exceptions from any step, including the lookups, mapping and save, end up here.
                _logger.LogError(exp, "Error while saving AuditResponseAttachment");
                return ServiceResponse<AuditResponseAttachmentDto>.Return500("Error while saving AuditResponseAttachment");
            }
        }
    }
}
