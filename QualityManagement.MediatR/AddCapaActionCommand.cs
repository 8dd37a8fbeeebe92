/*
 * Defines the command that adds a CAPA action, and its handler. The handler checks that the CAPA
 * request exists, maps the command to a new action stamped with a fresh id, the caller as creator
 * and the current UTC time, and saves it. A missing request gives 404. A negative save result, or
 * any exception (which is logged), gives 500. Success gives 201 with the saved action.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class AddCapaActionCommand : IRequest<ServiceResponse<CapaActionDto>>
{
    public Guid CapaRequestId { get; set; }
    public string? ActionDescription { get; set; }
    public Guid? AssignToId { get; set; }
    public DateTime? DueDate { get; set; }
    public CapaActionStatus Status { get; set; }
}

/// <summary>Adds an action to an existing CAPA request; the caller is its creator.</summary>
public class AddCapaActionCommandHandler(ICapaRequestRepository _capaRequestRepository, ICapaActionRepository _capaActionRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, UserInfoToken _userInfoToken, ILogger<AddCapaActionCommandHandler> _logger) : IRequestHandler<AddCapaActionCommand, ServiceResponse<CapaActionDto>>
{
    public async Task<ServiceResponse<CapaActionDto>> Handle(AddCapaActionCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // Checked first, so no action pointing at a missing request is ever staged.
            if (await _capaRequestRepository.FindAsync(request.CapaRequestId) == null)
                return ServiceResponse<CapaActionDto>.Return404("CapaRequest not found");
            var entity = _mapper.Map<CapaAction>(request);
            entity.Id = Guid.NewGuid();
            entity.CreatedBy = _userInfoToken.Id;
            entity.CreatedDate = DateTime.UtcNow;
            _capaActionRepository.Add(entity);
            // Only a negative count is failure; a save that reports 0 rows still answers 201.
            if (await _uow.SaveAsync(cancellationToken) < 0)
                return ServiceResponse<CapaActionDto>.Return500();
            return ServiceResponse<CapaActionDto>.ReturnResultWith201(_mapper.Map<CapaActionDto>(entity));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "error while saving capa Action");
            return ServiceResponse<CapaActionDto>.Return500("error while saving capa Action");
        }
    }
}
