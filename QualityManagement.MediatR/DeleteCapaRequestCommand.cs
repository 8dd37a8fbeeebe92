using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    #region Command
    /// <summary>
    /// This  Class is to take DeleteCapaRequestCommand Command
    /// </summary>
    public class DeleteCapaRequestCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }
    #endregion

    /// <summary>
    /// This is Class for DeleteCapaRequestCommandHandler that Handles DeleteCapaRequestCommand
    /// </summary>
    public class DeleteCapaRequestCommandHandler : IRequestHandler<DeleteCapaRequestCommand, ServiceResponse<bool>>
    {
        private readonly ICapaRequestRepository _capaRequestRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<DeleteCapaRequestCommandHandler> _logger;

        public DeleteCapaRequestCommandHandler(ICapaRequestRepository _capaRequestRepository, IUnitOfWork<QMSDbContext> _uow, ILogger<DeleteCapaRequestCommandHandler> _logger)
        {
            this._capaRequestRepository = _capaRequestRepository;
            this._uow = _uow;
            this._logger = _logger;
        }

        /// <summary>
        /// This Handle method is used for remove the deleted CapaRequest data and also, show the removedCapaRequest or not.
        /// </summary>
        /// <param name="request">It contains a DeleteCapaRequestCommand object.</param>
        /// <param name="cancellationToken"></param>
        ///<returns>returns boolean value if the CapaRequest details is deleted on not.</returns>

        public async Task<ServiceResponse<bool>> Handle(DeleteCapaRequestCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var capaRequest = await _capaRequestRepository.FindAsync(request.Id);
                if (capaRequest == null)
                {
                    return ServiceResponse<bool>.Return404("CapaRequest not found");
                }
                _capaRequestRepository.Delete(capaRequest);
                var result = await _uow.SaveAsync(cancellationToken);
                if (result < 0)
                {
                    return ServiceResponse<bool>.Return500();
                }
                return ServiceResponse<bool>.ReturnResultWith200(true);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while Deleting CapaRequest");
                return ServiceResponse<bool>.Return500("Error while Deleting CapaRequest");
            }
        }
    }
}
