/*
 * Handles the command that creates an audit template. It rejects a name already in use, maps the
 * command onto a new entity, saves it through the unit of work and answers with the mapped DTO.
 * Any exception is logged and turned into a 500 response instead of propagating to the caller.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class AddAuditTemplateCommandHandler : IRequestHandler<AddAuditTemplateCommand, ServiceResponse<AuditTemplateDto>>
{
    private IAuditTemplateRepository _auditTemplateRepository;
    private IMapper _mapper;
    private IUnitOfWork<QMSDbContext> _uow;
    private readonly ILogger<AddAuditTemplateCommandHandler> _logger;

    public AddAuditTemplateCommandHandler(IAuditTemplateRepository _auditTemplateRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow,
        ILogger<AddAuditTemplateCommandHandler> _logger)
    {
        this._auditTemplateRepository = _auditTemplateRepository;
        this._mapper = _mapper;
        this._uow = _uow;
        this._logger = _logger;
    }

    public async Task<ServiceResponse<AuditTemplateDto>> Handle(AddAuditTemplateCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // Both names are lowercased before comparing, so "Audit A" and an existing "audit a"
            // collide and produce a 409 before anything is added.
            if (await _auditTemplateRepository.All.Where(d => d.Name.ToLower() == request.Name.ToLower()).FirstOrDefaultAsync() != null)
            {
                return ServiceResponse<AuditTemplateDto>.Return409("AuditTemplate name is already exist");
            }
            AuditTemplate auditTemplate = _mapper.Map<AuditTemplate>(request);
            _auditTemplateRepository.Add(auditTemplate);
            // Add only stages the entity, and the row is written by this call. A negative count
            // from SaveAsync is treated as failure, while zero or more falls through to success.
            if (await _uow.SaveAsync(cancellationToken) < 0)
            {
                return ServiceResponse<AuditTemplateDto>.Return500();
            }
            // The DTO is mapped from the entity after the save has run, and 201 marks the template
            // as newly created.
            return ServiceResponse<AuditTemplateDto>.ReturnResultWith201(_mapper.Map<AuditTemplateDto>(auditTemplate));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while saving AuditTemplate");
            return ServiceResponse<AuditTemplateDto>.Return500("Error while saving AuditTemplate");
        }
    }
}
