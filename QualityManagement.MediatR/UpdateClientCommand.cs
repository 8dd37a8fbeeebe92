/*
 * Updates a client's contact details by Id, with a validator that requires a company name. The
 * handler finds the client, copies the request onto it with the mapper, marks it updated and
 * saves. A missing client gives 404, and any exception is logged and returned as 500.
 */
using AutoMapper;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class UpdateClientCommand : IRequest<ServiceResponse<ClientDto>>
    {
        public Guid Id { get; set; }
        public string CompanyName { get; set; }
        public string? ContactPerson { get; set; }
        public string? Email { get; set; }
        public string? PhoneNo { get; set; }
        public string? Address { get; set; }
    }

    public class UpdateClientCommandHandler : IRequestHandler<UpdateClientCommand, ServiceResponse<ClientDto>>
    {
        private readonly IClientRepository _clientRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<UpdateClientCommandHandler> _logger;

        public UpdateClientCommandHandler(IClientRepository _clientRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<UpdateClientCommandHandler> _logger)
        {
            this._clientRepository = _clientRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<ClientDto>> Handle(UpdateClientCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var client = await _clientRepository.FindAsync(request.Id);
                if (client == null)
                {
                    return ServiceResponse<ClientDto>.Return404("Client Not Found");
                }
                _mapper.Map(request, client);
                _clientRepository.Update(client);
                // Only a negative save result counts as failure, so a save reporting zero rows
                // still returns 200 with the mapped client.
                if (await _uow.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<ClientDto>.Return500();
                }
                // The response is mapped from the entity after saving, so it reflects the request
                // values as the mapper applied them.
                return ServiceResponse<ClientDto>.ReturnResultWith200(_mapper.Map<ClientDto>(client));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while updating Client");
                return ServiceResponse<ClientDto>.Return500("Error while updating Client");
            }
        }
    }

    /// <summary>
    /// Checks only CompanyName; the Id and contact fields are not validated, so an empty Id reaches
    /// the handler and ends as a 404 unless a client has that key.
    /// </summary>
    public class UpdateClientCommandValidator : AbstractValidator<UpdateClientCommand>
    {
        public UpdateClientCommandValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only names.
            RuleFor(c => c.CompanyName).NotEmpty().WithMessage("Company Name is required");
        }
    }
}
