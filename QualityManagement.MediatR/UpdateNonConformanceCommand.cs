/*
 * Updates a nonconformance and records an edit log entry in the same save. The validator only
 * rejects an empty Id. The handler maps the request onto the found entity and builds a log row
 * from the updated entity. It stamps that row with a fresh Id, the current user and Edit status,
 * then saves both. A missing entity gives 404, and exceptions are logged and returned as 500.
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

public class UpdateNonConformanceCommand : IRequest<ServiceResponse<NonConformanceDto>>
{
    public Guid Id { get; set; }
    public string? Title { get; set; }
    public Guid ReportedById { get; set; }
    public Guid? DepartmentId { get; set; }
    public string? Description { get; set; }
    public string? NcNumber { get; set; }
    public NonConformanceSeverity Severity { get; set; }
    public NonConformanceStatus Status { get; set; }
    public DateTime? ClosedDate { get; set; }
    public Guid? AuditId { get; set; }
}

public class UpdateNonConformanceCommandValidator : AbstractValidator<UpdateNonConformanceCommand>
{
    public UpdateNonConformanceCommandValidator()
    {
        // Guid.Empty is the default for an unset Guid, so this catches requests that never
        // supplied an Id.
        RuleFor(c => c.Id).Must(p => NotEmptyGuid(p)).WithMessage("Id is required");
    }

    private bool NotEmptyGuid(Guid p)
    {
        return p != Guid.Empty;
    }
}

public class UpdateNonConformanceCommandHandler(INonConformanceRepository _nonConformanceRepository,
    INonConformanceLogRepository _nonConformanceLogRepository,
    IMapper _mapper, ILogger<UpdateNonConformanceCommandHandler> _logger,
    IUnitOfWork<QMSDbContext> _uow, UserInfoToken _userInfoToken) :
    IRequestHandler<UpdateNonConformanceCommand, ServiceResponse<NonConformanceDto>>
{
    private INonConformanceRepository _nonConformanceRepository = _nonConformanceRepository;
    private INonConformanceLogRepository _nonConformanceLogRepository = _nonConformanceLogRepository;
    private IMapper _mapper = _mapper;
    private ILogger<UpdateNonConformanceCommandHandler> _logger = _logger;
    private IUnitOfWork<QMSDbContext> _uow = _uow;

    public async Task<ServiceResponse<NonConformanceDto>> Handle(UpdateNonConformanceCommand request,
        CancellationToken cancellationToken)
    {
        try
        {
            NonConformance? existEntity = await _nonConformanceRepository.FindAsync(request.Id);

            if (existEntity == null)
                return ServiceResponse<NonConformanceDto>.Return404("Nonconformance Not Found");

            // Mapping runs before the log is built, so the log row captures the values after this
            // edit.
            _mapper.Map(request, existEntity);
            NonConformanceLog nonConformanceLog = _mapper.Map<NonConformanceLog>(existEntity);
            // A new key replaces whatever the entity-to-log mapping produced, so each edit adds
            // its own log row.
            nonConformanceLog.Id = Guid.NewGuid();
            // Read from the primary constructor parameter directly, as no field holds the token.
            nonConformanceLog.CreatedBy = _userInfoToken.Id;
            nonConformanceLog.LogStatus = LogStatus.Edit;

            _nonConformanceRepository.Update(existEntity);
            _nonConformanceLogRepository.Add(nonConformanceLog);
            // One SaveAsync writes both the updated entity and the new log row; only a negative
            // result is treated as failure.
            var resultDb = await _uow.SaveAsync(cancellationToken);
            if (resultDb < 0) return ServiceResponse<NonConformanceDto>.Return500();

            return ServiceResponse<NonConformanceDto>.ReturnResultWith200(_mapper.Map<NonConformanceDto>(existEntity));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while updating NonConformance");

            return ServiceResponse<NonConformanceDto>.Return500("Error while updating NonConformance");
        }
    }
}
