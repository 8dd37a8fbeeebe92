/*
 * Deletes a risk by Id. It looks the risk up and returns 404 when none matches; otherwise it
 * removes the risk through the repository, commits with the unit of work and answers 200 with
 * true. A negative save count gives a 500, and any exception is logged and reported as a 500 with
 * a message.
 */
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository.RiskManagment;
using Microsoft.EntityFrameworkCore;
using MediatR;
using Microsoft.Extensions.Logging;

namespace QualityManagement.MediatR.RiskManagement
{
    public class DeleteRiskCommandHandler : IRequestHandler<DeleteRiskCommand, ServiceResponse<bool>>
    {
        private readonly IRiskRepository _riskRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<DeleteRiskCommandHandler> _logger;

        public DeleteRiskCommandHandler(IRiskRepository _riskRepository,
             IUnitOfWork<QMSDbContext> _uow, ILogger<DeleteRiskCommandHandler> _logger
            )
        {
            this._riskRepository = _riskRepository;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<bool>> Handle(DeleteRiskCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The lookup comes before the delete so that an unknown Id produces a 404 rather
                // than reaching the save.
                var item = await _riskRepository.All.Where(c => c.Id == request.Id).FirstOrDefaultAsync();
                if (item == null)
                {
                    return ServiceResponse<bool>.Return404("risk not found");
                }
                _riskRepository.Delete(item);
                int result = await _uow.SaveAsync(cancellationToken);
                // A negative save count is the failure signal, the same rule the review handlers
                // use.
                if (result < 0)
                {
                    return ServiceResponse<bool>.Return500();
                }
                return ServiceResponse<bool>.ReturnResultWith200(true);

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while deleting Risk");
                return ServiceResponse<bool>.Return500("Error while deleting risk ");
            }
        }
    }
}
