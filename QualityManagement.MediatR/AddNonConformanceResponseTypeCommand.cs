/*
 * Creates a non-conformance response type from a name and an optional description. The handler
 * first looks for an existing record with the same name, ignoring case, and stops with a Return409
 * result if it finds one. Otherwise it maps the command to a new entity, stages it in the
 * repository, commits through the unit of work and maps the entity back to a DTO for a
 * ReturnResultWith201 answer. The validator separately requires a non-blank name.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QualityManagement.Common.UnitOfWork;
using FluentValidation;

namespace QualityManagement.MediatR
{
    public class AddNonConformanceResponseTypeCommand: IRequest<ServiceResponse<NonConformanceResponseTypeDto>>
    {
        public required string Name { get; set; }
        public string? Description { get; set; }
    }

    public class AddNonConformanceResponseTypeCommandHandler : IRequestHandler<AddNonConformanceResponseTypeCommand, ServiceResponse<NonConformanceResponseTypeDto>>
    {
        private readonly INonConformanceResponseTypeRepository _nonConformanceResponseTypeRepository;
        private readonly IMapper _mapper;
        private readonly ILogger<AddNonConformanceResponseTypeCommandHandler> _logger;
        private readonly IUnitOfWork<QMSDbContext> _uow;

        public AddNonConformanceResponseTypeCommandHandler(INonConformanceResponseTypeRepository _nonConformanceResponseTypeRepository
            , IMapper _mapper
            , ILogger<AddNonConformanceResponseTypeCommandHandler> _logger
            , IUnitOfWork<QMSDbContext> _uow)
        {
            this._nonConformanceResponseTypeRepository = _nonConformanceResponseTypeRepository; 
            this._mapper = _mapper;
            this._logger = _logger;
            this._uow = _uow;
        }

        public async Task<ServiceResponse<NonConformanceResponseTypeDto>> Handle(AddNonConformanceResponseTypeCommand request, System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                // Both sides are lower-cased before they are compared, so "Rework" and "REWORK"
                // count as the same name, and any single match is enough to reject the request.
                var respo = await _nonConformanceResponseTypeRepository.All.Where(n => n.Name.ToLower() == request.Name.ToLower()).FirstOrDefaultAsync();
                if (respo != null)
                {
                    return ServiceResponse<NonConformanceResponseTypeDto>.Return409("NonConformanceResponseType name already exist");
                }
                var entity = _mapper.Map<NonConformanceResponseType>(request);
                _nonConformanceResponseTypeRepository.Add(entity);
                // Only a negative count from SaveAsync is treated as failure. A save that reports
                // zero affected rows still falls through to ReturnResultWith201.
                if (await _uow.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<NonConformanceResponseTypeDto>.Return500();
                }

                return ServiceResponse<NonConformanceResponseTypeDto>.ReturnResultWith201(_mapper.Map<NonConformanceResponseTypeDto>(entity));

            }
            catch (Exception ex)
            {
                // Exceptions from the lookup, the mapping or the save all end up here. The full
                // exception goes to the log, but the caller receives only a fixed message.
                _logger.LogError(ex, $"Error while saving NonConformanceResponseType ");
                return ServiceResponse<NonConformanceResponseTypeDto>.Return500($"Error while saving NonConformanceResponseType");
            }
        }
    }

    public class AddNonConformanceResponseTypeCommandValidator : AbstractValidator<AddNonConformanceResponseTypeCommand>
    {
        public AddNonConformanceResponseTypeCommandValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only names. Description has no rule and
            // may be null.
            RuleFor(c => c.Name)
                .NotEmpty()
                .WithMessage("Name is required");
        }
    }
}
