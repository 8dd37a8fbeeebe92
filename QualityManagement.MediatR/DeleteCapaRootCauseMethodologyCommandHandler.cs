/*
 * Deletes a capa root cause methodology by the id in DeleteCapaRootCauseMethodologyCommand: an
 * unknown id gives 404, otherwise the entity is removed and saved.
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

public class DeleteCapaRootCauseMethodologyCommandHandler(ICapaRootCauseMethodologyRepository _capaRootCauseMethodologyRepository, IUnitOfWork<QMSDbContext> _uow) : IRequestHandler<DeleteCapaRootCauseMethodologyCommand, ServiceResponse<bool>>
{
    public async Task<ServiceResponse<bool>> Handle(DeleteCapaRootCauseMethodologyCommand request, CancellationToken cancellationToken)
    {
        // FindAsync looks the entity up by its key; no exception handling wraps these steps, so a
        // failing save propagates to the caller.
        var entity = await _capaRootCauseMethodologyRepository.FindAsync(request.Id);
        if (entity == null)
            return ServiceResponse<bool>.Return404("CapaRootCauseMethodology not found");
        _capaRootCauseMethodologyRepository.Remove(entity);
        // Only a negative save count yields 500; zero affected rows still reports success.
        if (await _uow.SaveAsync(cancellationToken) < 0)
            return ServiceResponse<bool>.Return500();
        return ServiceResponse<bool>.ReturnResultWith200(true);
    }
}
