/*
 * Loads one audit template by id together with its questions and their options, its audits and its
 * department, then maps it to a DTO. It also attaches the id of an audit that is not yet finished.
 * A missing id gives a 404 response, and any exception is logged and turned into a 500 response.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Conventions;

namespace QualityManagement.MediatR;

using AutoMapper;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

public class GetAuditTemplateCommand : IRequest<ServiceResponse<AuditTemplateDto>>
{
    public required Guid Id { get; set; }
}

public class GetAuditTemplateCommandHandler : IRequestHandler<GetAuditTemplateCommand, ServiceResponse<AuditTemplateDto>>
{
    private IAuditTemplateRepository _auditTemplateRepository;
    private IMapper _mapper;
    private ILogger<GetAuditTemplateCommandHandler> _logger;

    public GetAuditTemplateCommandHandler(IAuditTemplateRepository _auditTemplateRepository, IMapper _mapper, ILogger<GetAuditTemplateCommandHandler> _logger)
    {
        this._auditTemplateRepository = _auditTemplateRepository;
        this._mapper = _mapper;
        this._logger = _logger;
    }
    
    public async Task<ServiceResponse<AuditTemplateDto>> Handle(GetAuditTemplateCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // The includes load the related rows in the same query, so the mapper and the audit
            // lookup below work on filled collections.
            AuditTemplate auditTemplate = await _auditTemplateRepository.All
                .Include(a => a.Questions).ThenInclude(c => c.QuestionOptions)
                .Include(d => d.Audits).Include(d => d.Department)
                .Where(a => a.Id == request.Id).FirstOrDefaultAsync();

            if (auditTemplate == null) return ServiceResponse<AuditTemplateDto>.Return404();

            AuditTemplateDto result = _mapper.Map<AuditTemplateDto>(auditTemplate);

            // Takes the first not-started or in-progress audit in collection order; with none,
            // AuditId gets the default value of the id type.
            result.AuditId = auditTemplate.Audits.Where(a => a.AuditTemplateId == request.Id && (a.Status == AUDIT_STATUS.NOT_STARTED || a.Status == AUDIT_STATUS.IN_PROGRESS)).Select(a => a.Id).FirstOrDefault();

            return ServiceResponse<AuditTemplateDto>.ReturnResultWith200(result);
        }
        catch (Exception _exception)
        {
            // The exception detail goes only to the log, and the caller gets a fixed message.
            _logger.LogError(_exception, "Error while get AuditTemplate");
            return ServiceResponse<AuditTemplateDto>.Return500("Error while get AuditTemplate");
        }

    }
}
