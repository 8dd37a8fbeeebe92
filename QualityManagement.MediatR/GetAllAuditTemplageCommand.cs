/*
 * Defines the query for listing audit templates, which carries a resource object, and a handler
 * that hands that resource to the repository.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetAllAuditTemplateCommand : IRequest<AuditTemplateList>
{
    public AuditTemplateResource auditTemplateResource { get; set; }
}
public class GetAllAuditTemplateCommandHandler : IRequestHandler<GetAllAuditTemplateCommand, AuditTemplateList>
{
    private IAuditTemplateRepository _auditTemplateRepository;

    public GetAllAuditTemplateCommandHandler(IAuditTemplateRepository _auditTemplateRepository)
    {
        this._auditTemplateRepository = _auditTemplateRepository;
    }

    public async Task<AuditTemplateList> Handle(GetAllAuditTemplateCommand request, CancellationToken cancellationToken)
    {
        // The resource goes to the repository unchanged, so any filtering it describes is applied
        // there. No exception is caught here, so failures propagate to the caller.
        return await _auditTemplateRepository.GetAuditTemplates(request.auditTemplateResource);
    }
}
