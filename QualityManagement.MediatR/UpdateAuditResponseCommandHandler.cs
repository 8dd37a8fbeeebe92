/*
 * Updates one audit response from the request and recomputes the parent audit's EffectiveScore as
 * the sum of all its responses' scores. It also appends an Updated log row. The three changes are
 * saved together in one SaveAsync.
 */
using AutoMapper;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

/// <summary>Changes an audit's answer, scores the audit again and logs the change.</summary>
public class UpdateAuditResponseCommandHandler(IAuditResponseRepository _auditResponseRepository, IAuditResponseLogRepository _auditResponseLogRepository,
    IAuditRepository _auditRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, UserInfoToken _userInfoToken) : IRequestHandler<UpdateAuditResponseCommand, ServiceResponse<AuditResponseDto>>
{
    public async Task<ServiceResponse<AuditResponseDto>> Handle(UpdateAuditResponseCommand request, CancellationToken cancellationToken)
    {
        var entity = await _auditResponseRepository.FindAsync(request.Id);
        if (entity == null)
            return ServiceResponse<AuditResponseDto>.Return404("Audit Response not found.");
        // The total of the other responses, excluding this row, is read before mapping so the new
        // score is counted once; others summing to 12 plus a new score of 5 give 17. Over no rows
        // the sum is 0.
        var otherScores = await _auditResponseRepository.All.Where(c => c.AuditId == entity.AuditId && c.Id != entity.Id).SumAsync(c => c.Score, cancellationToken);
        _mapper.Map(request, entity);
        _auditResponseRepository.Update(entity);
        var audit = await _auditRepository.FindAsync(entity.AuditId);
        // If the audit is missing, rescoring is skipped, but the response and the log are still
        // saved.
        if (audit != null)
        {
            audit.EffectiveScore = otherScores + entity.Score;
            _auditRepository.Update(audit);
        }
        var log = _mapper.Map<AuditResponseLog>(entity);
        // The log gets a fresh Id of its own instead of any value mapped from the response.
        log.Id = Guid.NewGuid();
        log.Status = AUDIT_STATUS.IN_PROGRESS;
        log.CreatedBy = _userInfoToken.Id;
        log.CreatedDate = DateTime.UtcNow;
        log.LogStatus = LogStatus.Updated;
        _auditResponseLogRepository.Add(log);
        if (await _uow.SaveAsync(cancellationToken) < 0)
            return ServiceResponse<AuditResponseDto>.Return500();
        return ServiceResponse<AuditResponseDto>.ReturnResultWith200(_mapper.Map<AuditResponseDto>(entity));
    }
}
