/*
 * Records one answer to a question in an audit, recomputes the audit's running score and writes a
 * matching log entry. The handler rejects a second answer to the same audit and question, then
 * loads the audit and sums the scores already stored for it. The new response, the audit's updated
 * score and the log row are all staged on repositories that share the unit of work and written in
 * one SaveAsync call. For choice questions the log stores readable option texts instead of the raw
 * option ids. Any exception is logged and turned into a 500 response.
 */
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR;
public class AddAuditResponseCommandHandler : IRequestHandler<AddAuditResponseCommand, ServiceResponse<AuditResponseDto>>
{
    private readonly IAuditResponseRepository _auditResponseRepository;
    private readonly IAuditResponseLogRepository _auditResponseLogRepository;
    private readonly IAuditTemplateQuestionRepository _auditTemplateQuestionRepository;
    private readonly IAuditRepository _auditRepository;
    private readonly IMapper _mapper;
    private readonly IUnitOfWork<QMSDbContext> _uow;
    private readonly UserInfoToken _userInfoToken;
    private readonly ILogger<AddAuditCommandHandler> _logger;

    public AddAuditResponseCommandHandler(IAuditResponseRepository auditResponseRepository,
        IAuditResponseLogRepository auditResponseLogRepository, IAuditTemplateQuestionRepository auditTemplateQuestionRepository,
        IAuditRepository _auditRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, UserInfoToken userInfoToken, ILogger<AddAuditCommandHandler> _logger)
    {
        _auditResponseRepository = auditResponseRepository;
        _auditResponseLogRepository = auditResponseLogRepository;
        _auditTemplateQuestionRepository = auditTemplateQuestionRepository;
        this._auditRepository = _auditRepository;
        this._mapper = _mapper;
        this._uow = _uow;
        _userInfoToken = userInfoToken;
        this._logger = _logger;
    }

    public async Task<ServiceResponse<AuditResponseDto>> Handle(AddAuditResponseCommand request, CancellationToken cancellationToken)
    {
        try
        {

            // Only one response may exist per audit and question pair, so a match here ends the
            // call with 409 before anything is staged.
            var audit_Response = await _auditResponseRepository.All.Where(c => c.AuditId == request.AuditId && c.QuestionId == request.QuestionId).FirstOrDefaultAsync();
            if (audit_Response != null)
            {
                return ServiceResponse<AuditResponseDto>.Return409("Audit Response already exist.");
            }
            var entity = _mapper.Map<AuditResponse>(request);
            var audit = await this._auditRepository.All.Where(a => a.Id == request.AuditId).FirstOrDefaultAsync();
            if (audit == null)
            {
                return ServiceResponse<AuditResponseDto>.Return404("Audit not found.");
            }
            // The response being added is not saved yet, so its score is added by hand: existing
            // scores 3 and 4 plus a request score of 5 give 12.
            var totalScore = await _auditResponseRepository.All.Where(c => c.AuditId == request.AuditId).SumAsync(c => c.Score);
            totalScore = totalScore + request.Score;
            // The template's total maximum score is only used as a gate; when it is zero the
            // audit's EffectiveScore is left as it was.
            var templateMaxScore = await _auditTemplateQuestionRepository.All.Where(c => c.AuditTemplateId == audit.AuditTemplateId).SumAsync(c => c.MaxScore);
            if (audit != null && templateMaxScore > 0)
            {
                audit.EffectiveScore = totalScore;
                this._auditRepository.Update(audit);
            }


            _auditResponseRepository.Add(entity);

            // The log starts as a copy of the response, then gets its own id, the in-progress
            // status and the current user's id, so it is a separate row rather than a second
            // reference to the response.
            var log = _mapper.Map<AuditResponseLog>(entity);

            log.Id = Guid.NewGuid();
            log.Status = AUDIT_STATUS.IN_PROGRESS;
            log.AuditId = entity.AuditId;
            log.CreatedBy = _userInfoToken.Id;
            log.CreatedDate = DateTime.UtcNow;
            log.LogStatus = LogStatus.LogCreated;

            var question = _auditTemplateQuestionRepository.AllIncluding(x => x.QuestionOptions).Where(x => x.Id == entity.QuestionId).FirstOrDefault();
            if (question.InputType == AUDIT_TEMPLATE_QUESTION_TYPE.MULTIPLE_CHOICE_CHECKBOX || question.InputType == AUDIT_TEMPLATE_QUESTION_TYPE.MULTIPLE_CHOICE_RADIO)
            {
                // For choice questions the stored response is a comma-separated list of option
                // ids; any part that is not a valid Guid makes Guid.Parse throw, which the catch
                // below turns into a 500.
                var responseIds = entity.Response.Split(',').Select(id => Guid.Parse(id.Trim())).ToList();
                // Option texts follow the order of QuestionOptions, not the order of the ids, and
                // ids with no matching option are dropped, so "id1,id2" might be logged as "Yes,
                // No".
                var selectedTexts = question.QuestionOptions
                    .Where(c => responseIds.Contains(c.Id))
                    .Select(c => c.OptionText);

                log.Response = string.Join(", ", selectedTexts);
            }
            _auditResponseLogRepository.Add(log);

            // The single save commits the audit score update, the new response and its log
            // together.
            if (await _uow.SaveAsync() < 0)
            {
                return ServiceResponse<AuditResponseDto>.Return500();
            }

            return ServiceResponse<AuditResponseDto>.ReturnResultWith201(_mapper.Map<AuditResponseDto>(entity));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Erorr while saving Audit Response");
            return ServiceResponse<AuditResponseDto>.Return500("Error while Saving Audit Response");
        }
    }
}
