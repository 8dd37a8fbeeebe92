/*
 * Adds a client. The validator requires a CompanyName, and the other fields are optional. The
 * handler maps the command to a Client, stages it and saves. A save result below zero, or any
 * exception (which is logged), gives 500. Success gives 201 with the client as saved.
 */
using AutoMapper;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class AddClientCommand : IRequest<ServiceResponse<ClientDto>>
    {
        public string CompanyName { get; set; }
        public string? ContactPerson { get; set; }
        public string? Email { get; set; }
        public string? PhoneNo { get; set; }
        public string? Address { get; set; }
    }

    public class AddClientCommandHandler : IRequestHandler<AddClientCommand, ServiceResponse<ClientDto>>
    {
        private readonly IClientRepository _clientRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<AddClientCommandHandler> _logger;

        public AddClientCommandHandler(IClientRepository _clientRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<AddClientCommandHandler> _logger)
        {
            this._clientRepository = _clientRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<ClientDto>> Handle(AddClientCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // No id is set here, so the client keeps whatever id the mapping or the save gives
                // it.
                var client = _mapper.Map<Client>(request);
                _clientRepository.Add(client);
                if (await _uow.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<ClientDto>.Return500();
                }
                // Mapped after SaveAsync, so any values the save fills in on the entity appear in
                // the answer.
                return ServiceResponse<ClientDto>.ReturnResultWith201(_mapper.Map<ClientDto>(client));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while saving Client");
                return ServiceResponse<ClientDto>.Return500("Error while saving Client");
            }
        }
    }

    public class AddClientCommandValidator : AbstractValidator<AddClientCommand>
    {
        public AddClientCommandValidator()
        {
            // NotEmpty rejects null, an empty string and a string of only whitespace.
            RuleFor(c => c.CompanyName).NotEmpty().WithMessage("Company Name is required");
        }
    }
}
