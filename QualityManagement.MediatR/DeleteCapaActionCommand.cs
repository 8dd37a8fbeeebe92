/*
 * Defines the command that carries a capa action's id, and the handler that finds that action,
 * removes it and saves, answering 404 when it is absent.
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

public class DeleteCapaActionCommand : IRequest<ServiceResponse<bool>>
{
    public Guid Id { get; set; }
}

public class DeleteCapaActionCommandHandler(ICapaActionRepository _capaActionRepository, IUnitOfWork<QMSDbContext> _uow) : IRequestHandler<DeleteCapaActionCommand, ServiceResponse<bool>>
{
    public async Task<ServiceResponse<bool>> Handle(DeleteCapaActionCommand request, CancellationToken cancellationToken)
    {
        var entity = await _capaActionRepository.FindAsync(request.Id);
        if (entity == null)
            return ServiceResponse<bool>.Return404("capa action not found");
        _capaActionRepository.Remove(entity);
        // Only a negative count from SaveAsync is treated as failure; a save that reports zero
        // rows still returns 200 with true.
        if (await _uow.SaveAsync(cancellationToken) < 0)
            return ServiceResponse<bool>.Return500();
        return ServiceResponse<bool>.ReturnResultWith200(true);
    }
}
