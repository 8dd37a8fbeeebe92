/*
 * Defines the delete command, which carries only the template Id, and its handler. The handler
 * looks the template up, answers 404 when it is absent, removes it and saves through the unit of
 * work. On success it returns true with 200. Exceptions are logged and become a 500 response with
 * a fixed message.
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

namespace QualityManagement.MediatR;

public class DeleteAuditTemplateCommand : IRequest<ServiceResponse<bool>>
{
    public required Guid Id { get; set; }
}

public class DeleteAuditTemplateCommandHandler : IRequestHandler<DeleteAuditTemplateCommand, ServiceResponse<bool>>
{
    private IAuditTemplateRepository _auditTemplateRepository;
    private IUnitOfWork<QMSDbContext> _uow;
    private readonly ILogger<DeleteAuditTemplateCommandHandler> _logger;

    public DeleteAuditTemplateCommandHandler(IAuditTemplateRepository _auditTemplateRepository, IUnitOfWork<QMSDbContext> _uow,
        ILogger<DeleteAuditTemplateCommandHandler> _logger)
    {
        this._auditTemplateRepository = _auditTemplateRepository;
        this._uow = _uow;
        this._logger = _logger;
    }

    public async Task<ServiceResponse<bool>> Handle(DeleteAuditTemplateCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // FindAsync looks the template up by its key, and a null result means no template with
            // this Id exists.
            AuditTemplate? auditTemplate = await _auditTemplateRepository.FindAsync(request.Id);
            if (auditTemplate == null)
            {
                return ServiceResponse<bool>.Return404();
            }
            _auditTemplateRepository.Remove(auditTemplate);
            // The removal is only committed by this call, and a negative result from SaveAsync is
            // the failure signal.
            if (await _uow.SaveAsync() < 0)
            {
                return ServiceResponse<bool>.Return500();
            }
            return ServiceResponse<bool>.ReturnResultWith200(true);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error while deleting AuditTemplate");
            return ServiceResponse<bool>.Return500("Error while deleting AuditTemplate");
        }
    }
}
