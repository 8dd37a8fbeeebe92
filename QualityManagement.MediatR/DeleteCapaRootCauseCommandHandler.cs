/*
 * Handles DeleteCapaRootCauseCommand by finding the root cause by id, removing it through the
 * repository and then committing through the unit of work. A missing entity yields 404, a negative
 * save count or any thrown exception yields 500, and success yields 200 with true.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class DeleteCapaRootCauseCommandHandler : IRequestHandler<DeleteCapaRootCauseCommand, ServiceResponse<bool>>
    {
        private readonly ICapaRootCauseRepository _capaRootCauseRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<DeleteCapaRootCauseCommandHandler> _logger;

        public DeleteCapaRootCauseCommandHandler(
            ICapaRootCauseRepository _capaRootCauseRepository,
            IUnitOfWork<QMSDbContext> _uow,
            ILogger<DeleteCapaRootCauseCommandHandler> _logger
            )
        {
            this._capaRootCauseRepository = _capaRootCauseRepository;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<bool>> Handle(DeleteCapaRootCauseCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // A null result returns before Remove, so nothing is queued for the save.
                var existEntity = await _capaRootCauseRepository.FindAsync(request.Id);
                if (existEntity == null)
                {
                    return ServiceResponse<bool>.Return404("CapaRootCause not found");
                }
                // The removal is committed by SaveAsync on the unit of work, which is why the save
                // must follow it.
                _capaRootCauseRepository.Remove(existEntity);
                var result = await _uow.SaveAsync(cancellationToken);
                // Only a negative count is treated as failure; a count of zero still returns 200
                // with true.
                if (result < 0)
                {
                    return ServiceResponse<bool>.Return500();
                }
                return ServiceResponse<bool>.ReturnResultWith200(true);
            }
            catch (Exception ex)
            {
                // Exceptions from the lookup or the save are logged and turned into a 500 response
                // rather than propagated.
                _logger.LogError(ex, $"Error while deleting CapaRootCause");
                return ServiceResponse<bool>.Return500("Error while deleting CapaRootCause");
            }
        }
    }
}
