/*
 * Soft-deletes a non-conformance by loading it by Id, setting IsDeleted, marking it updated and
 * saving through the unit of work, so the row stays in the database. A missing record gives 404, a
 * negative save status gives 500, and success gives 200 with true. Any exception is logged and
 * also returns 500.
 */
namespace QualityManagement.MediatR;
using MediatR;
using QualityManagement.Helper;
using System;
using QualityManagement.Repository;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;

public class DeleteNonConformanceCommandHandler
    : IRequestHandler<DeleteNonConformanceCommand, ServiceResponse<bool>>
{
    private INonConformanceRepository _nonConformanceRepository;
    private readonly ILogger<DeleteNonConformanceCommandHandler> _logger;
    private IUnitOfWork<QMSDbContext> _uow;

    public DeleteNonConformanceCommandHandler(INonConformanceRepository _nonConformanceRepository, ILogger<DeleteNonConformanceCommandHandler> _logger, IUnitOfWork<QMSDbContext> _uow)
    {
        this._nonConformanceRepository = _nonConformanceRepository;
        this._logger = _logger;
        this._uow = _uow;
    }

    public async Task<ServiceResponse<bool>> Handle(DeleteNonConformanceCommand request, CancellationToken cancellationToken)
    {
        try
        {
            var entity = await _nonConformanceRepository.FindAsync(request.Id);
            if (entity is null)
            {
                return ServiceResponse<bool>.Return404($"{nameof(QualityManagement.Data.Entities.NonConformance)} not found");
            }

            // Only the flag changes; the row and its links remain, and Update followed by
            // SaveAsync persists the change.
            entity.IsDeleted = true;
            _nonConformanceRepository.Update(entity);
            // A negative status counts as failure; zero or more counts as success.
            var status = await this._uow.SaveAsync(cancellationToken);
            if (status < 0)
            {
                return ServiceResponse<bool>.Return500();
            }
            return ServiceResponse<bool>.ReturnResultWith200(true);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, $"Error while deleting {nameof(QualityManagement.Data.Entities.NonConformance)}");

            return ServiceResponse<bool>.Return500($"Error while deleting {nameof(QualityManagement.Data.Entities.NonConformance)}");
        }
    }
}
