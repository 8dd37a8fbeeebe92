/*
 * Defines the command carrying a client's id, and its handler, which removes the client and saves
 * through the unit of work. Every step runs inside a try block, so an exception from the lookup,
 * the removal or the save is logged and turned into a 500 response instead of reaching the caller.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class DeleteClientCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }

    public class DeleteClientCommandHandler : IRequestHandler<DeleteClientCommand, ServiceResponse<bool>>
    {
        private readonly IClientRepository _clientRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<DeleteClientCommandHandler> _logger;

        public DeleteClientCommandHandler(IClientRepository _clientRepository, IUnitOfWork<QMSDbContext> _uow, ILogger<DeleteClientCommandHandler> _logger)
        {
            this._clientRepository = _clientRepository;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<bool>> Handle(DeleteClientCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var client = await _clientRepository.FindAsync(request.Id);
                if (client == null)
                {
                    return ServiceResponse<bool>.Return404("Client Not Found");
                }
                _clientRepository.Remove(client);
                // Only a negative save count yields the bare 500; zero affected rows still reports
                // success.
                if (await _uow.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<bool>.Return500();
                }
                return ServiceResponse<bool>.ReturnResultWith200(true);
            }
            catch (Exception ex)
            {
                // The exception goes to the log, while the response carries only a fixed message
                // and not the exception text.
                _logger.LogError(ex, "Error while deleting Client");
                return ServiceResponse<bool>.Return500("Error while deleting Client");
            }
        }
    }
}
