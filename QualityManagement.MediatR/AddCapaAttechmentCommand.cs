/*
 * Registers a new attachment record for an existing CAPA request and returns it as a DTO with a
 * 201 result. The handler first confirms the parent request exists, then picks a storage setting.
 * Only if that setting enables encryption does it store a freshly generated key and IV on the
 * record, for use when the attachment's chunks are read back. The record is added through the
 * repository and committed through the unit of work, and any exception is logged and turned into a
 * 500 response. A validator rejects commands whose CapaRequestId is Guid.Empty.
 */
using AutoMapper;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class AddCapaAttechmentCommand : IRequest<ServiceResponse<CapaAttachmentDto>>
{
    public string FileName { get; set; }
    public long FileSize { get; set; }
    public string Extension { get; set; }
    public string Description { get; set; }
    public Guid CapaRequestId { get; set; }
    public bool IsChunk { get; set; }
    public int TotalChunk { get; set; }
}
public class AddCapaAttechmentCommandHandler(ICapaRequestRepository _capaRequestRepository, ICapaAttachmentRepository _capaAttachmentRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<AddCapaAttechmentCommandHandler> _logger, IStorageSettingRepository _storageSettingRepository) : IRequestHandler<AddCapaAttechmentCommand, ServiceResponse<CapaAttachmentDto>>
{
    private readonly ICapaRequestRepository capaRequestRepository = _capaRequestRepository;
    private readonly ICapaAttachmentRepository capaAttachmentRepository = _capaAttachmentRepository;
    private readonly IMapper mapper = _mapper;
    private readonly IUnitOfWork<QMSDbContext> uow = _uow;
    private readonly ILogger<AddCapaAttechmentCommandHandler> logger = _logger;
    private readonly IStorageSettingRepository storageSettingRepository = _storageSettingRepository;

    public async Task<ServiceResponse<CapaAttachmentDto>> Handle(AddCapaAttechmentCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // An unknown CapaRequestId stops here with a 404, so no attachment row is written for
            // a request that does not exist.
            var capaRequestById = await capaRequestRepository.FindAsync(request.CapaRequestId);
            if (capaRequestById == null)
            {
                return ServiceResponse<CapaAttachmentDto>.Return404("CapaRequest not found");
            }

            // Called without an id, so the attachment is tied to whichever setting this lookup
            // returns by default; that setting's Id is saved on the entity and later chooses the
            // storage service used by downloads.
            var storageSetting = await storageSettingRepository.GetStorageSettingByIdOrLocal();
            // A key and IV are generated on every call but kept only when encryption is enabled;
            // otherwise both fields are set to null.
            var keyValue = KeyGenerator.GenerateKeyAndIV();

            var entity = mapper.Map<CapaAttachment>(request);
            entity.Key = storageSetting.EnableEncryption ? keyValue.Item1 : null;
            entity.IV = storageSetting.EnableEncryption ? keyValue.Item2 : null;
            entity.StorageSettingId = storageSetting.Id;

            capaAttachmentRepository.Add(entity);
            var result = await uow.SaveAsync(cancellationToken);
            // Only a negative save count is treated as failure here; a count of zero still reaches
            // the 201 result.
            if (result < 0)
            {
                return ServiceResponse<CapaAttachmentDto>.Return500();
            }

            return ServiceResponse<CapaAttachmentDto>.ReturnResultWith201(mapper.Map<CapaAttachmentDto>(entity));
        }
        catch (Exception ex)
        {
            logger.LogError(ex, $"Error while saving CapaAttachment");
            return ServiceResponse<CapaAttachmentDto>.Return500("Error while saving CapaAttachment");
        }
    }
}
public class AddCapaAttechmentCommandValidator : AbstractValidator<AddCapaAttechmentCommand>
{
    public AddCapaAttechmentCommandValidator()
    {
        RuleFor(c => c.CapaRequestId).Must(p => GuidNotEmpty(p)).WithMessage("CapaRequest id is required");
    }

    private bool GuidNotEmpty(Guid p)
    {
        return p != Guid.Empty;
    }
}
