/*
 * Replaces an audit template's fields and its whole question set. It refuses with 409 when any
 * Created or InProgress audit using the template already has a response. Otherwise the old
 * questions are removed, the request is mapped onto the loaded template and the new questions are
 * added. Each open audit's TotalScore is reset to the sum of the new questions' MaxScore, and
 * everything is committed in one save.
 */
using QualityManagement.Data.Entities;
using QualityManagement.Data;
using QualityManagement.Helper;
using MediatR;
using Microsoft.Extensions.Configuration;
using AutoMapper;
using QualityManagement.Data.Dto;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class UpdateAuditTemplateCommand : IRequest<ServiceResponse<AuditTemplateDto>>
{
    public required Guid Id { get; set; }
    public required string Name { get; set; }
    public string Description { get; set; }
    public string IconName { get; set; }
    public AUDIT_TYPE AuditType { get; set; }
    public Guid? DepartmentId { get; set; }
    /// <summary>
    /// The complete new question list; the template's existing questions are removed and these take
    /// their place.
    /// </summary>
    public List<AuditTemplateQuestionDto> Questions { get; set; }
}

public class UpdateAuditTemplateCommandHandler : IRequestHandler<UpdateAuditTemplateCommand, ServiceResponse<AuditTemplateDto>>
{
    private IAuditTemplateRepository _auditTemplateRepository;
    private IAuditRepository _auditRepository;
    private IAuditTemplateQuestionRepository _auditTamplateQuestionRepository;
    private IUnitOfWork<QMSDbContext> _uow;
    private ILogger<UpdateAuditTemplateCommandHandler> _logger;
    private IMapper _mapper;
    private IAuditResponseRepository _auditResponseRepository;

    public UpdateAuditTemplateCommandHandler(IAuditTemplateRepository _auditTemplateRepository,
        IAuditRepository auditRepository,
        IAuditTemplateQuestionRepository auditTemplateQuestionRepository,
        IUnitOfWork<QMSDbContext> _uow,
        ILogger<UpdateAuditTemplateCommandHandler> _logger,
        IMapper _mapper,
        IAuditResponseRepository _auditResponseRepository)
    {
        this._auditTemplateRepository = _auditTemplateRepository;
        this._auditRepository = auditRepository;
        this._auditTamplateQuestionRepository = auditTemplateQuestionRepository;
        this._uow = _uow;
        this._logger = _logger;
        this._mapper = _mapper;
        this._auditResponseRepository = _auditResponseRepository;
    }

    public async Task<ServiceResponse<AuditTemplateDto>> Handle(UpdateAuditTemplateCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // The template is loaded untracked, with its questions and their options, so changes
            // take effect only through the explicit RemoveRange, Update and AddRange calls below.
            var existEntity = await _auditTemplateRepository.All.Where(c => c.Id == request.Id)
            .Include(c => c.Questions)
            .ThenInclude(c => c.QuestionOptions).AsNoTracking().FirstOrDefaultAsync();
            if (existEntity == null)
            {
                return ServiceResponse<AuditTemplateDto>.Return404();
            }
            // Only Created and InProgress audits are checked and rescored; audits in any other
            // status keep their TotalScore.
            var audits = await _auditRepository.All.Where(c => c.AuditTemplateId == existEntity.Id && (c.Status == AUDIT_STATUS.Created || c.Status == AUDIT_STATUS.InProgress)).ToListAsync();
            foreach (var audit in audits)
            {
                // A single response on any of these audits is enough to stop the whole update. The
                // check runs one query per audit.
                var auditResponse = await _auditResponseRepository.All.Where(c => c.AuditId == audit.Id).FirstOrDefaultAsync();
                if (auditResponse != null)
                {
                    return ServiceResponse<AuditTemplateDto>.Return409("Audit has already started on " + audit.Title + " and contains responses. Please create a new template to proceed.");
                }

            }


            // Removal uses the question objects loaded above, before the mapping below changes
            // Questions.
            if (existEntity.Questions.Count > 0)
                _auditTamplateQuestionRepository.RemoveRange(existEntity.Questions);
            _mapper.Map(request, existEntity);
            _auditTemplateRepository.Update(existEntity);
            foreach (var audit in audits)
            {
                // TotalScore is the sum of the new questions' MaxScore; three questions worth 5,
                // 10 and 5 give 20, and an empty list gives 0.
                audit.TotalScore = (decimal)existEntity.Questions.Sum(q => q.MaxScore);
                _auditRepository.Update(audit);
            }

            // The questions now on the template, which came from the request mapping, are added as
            // new rows.
            _auditTamplateQuestionRepository.AddRange(existEntity.Questions);


            if (await _uow.SaveAsync(cancellationToken) < 0)
            {
                return ServiceResponse<AuditTemplateDto>.Return500();
            }
            // A successful update returns 201 with the mapped template.
            return ServiceResponse<AuditTemplateDto>.ReturnResultWith201(_mapper.Map<AuditTemplateDto>(existEntity));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while updating AuditTemplate");
            return ServiceResponse<AuditTemplateDto>.Return500("Error while updating AuditTemplate");
        }
    }
}
