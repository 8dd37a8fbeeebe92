/*
 * Deletes one CAPA attachment record by id: it loads the record, returns 404 when it is missing,
 * then removes it and commits through the unit of work. A commit reporting zero or fewer affected
 * rows yields a 500; otherwise the success response carries no DTO. No exceptions are caught here,
 * so repository or save errors propagate to the caller.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class DeleteCapaAttachmentCommand : IRequest<ServiceResponse<CapaAttachmentDto>>
{
    public Guid Id { get; set; }
}
public class DeleteCapaAttachmentCommandHandler(ICapaAttachmentRepository capaAttachmentRepository, IUnitOfWork<QMSDbContext> uow, ILogger<DeleteCapaAttachmentCommandHandler> logger) : IRequestHandler<DeleteCapaAttachmentCommand, ServiceResponse<CapaAttachmentDto>>
{
    private readonly ICapaAttachmentRepository capaAttachmentRepository = capaAttachmentRepository;
    private readonly IUnitOfWork<QMSDbContext> uow = uow;
    private readonly ILogger<DeleteCapaAttachmentCommandHandler> logger = logger;

    public async Task<ServiceResponse<CapaAttachmentDto>> Handle(DeleteCapaAttachmentCommand request, CancellationToken cancellationToken)
    {
        var capaAttachmentById = await capaAttachmentRepository.FindAsync(request.Id);
        if (capaAttachmentById == null)
        {
            logger.LogError($"Not found");
            return ServiceResponse<CapaAttachmentDto>.Return404();
        }
        // Only the attachment row is removed by this handler; it touches no chunk rows and no
        // stored files.
        capaAttachmentRepository.Delete(capaAttachmentById);
        var result = await uow.SaveAsync(cancellationToken);
        if (result <= 0)
        {
            return ServiceResponse<CapaAttachmentDto>.Return500();
        }
        return ServiceResponse<CapaAttachmentDto>.ReturnSuccess();
    }
}
