/*
 * Creates a risk category from a name and description, rejecting any name that already exists. The
 * handler first queries the repository for a case-insensitive name match and returns 409 if one is
 * found. Otherwise it maps the command to a new entity, adds it, and saves through the unit of
 * work. A 201 response carries the saved entity mapped back to a DTO. Any exception is logged and
 * turned into a 500 response.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR;

public class AddRiskCategoryCommand : IRequest<ServiceResponse<RiskCategoryDto>>
{
    public string Name { get; set; }
    public string Description { get; set; }
}

public class AddRiskCategoryCommandHandler : IRequestHandler<AddRiskCategoryCommand, ServiceResponse<RiskCategoryDto>>
{
    private readonly IRiskCategoryRepository _riskCategoryRepository;
    private readonly IMapper _mapper;
    private readonly IUnitOfWork<QMSDbContext> _uow;
    private readonly ILogger<AddRiskCategoryCommandHandler> _logger;

    public AddRiskCategoryCommandHandler(IRiskCategoryRepository _riskCategoryRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<AddRiskCategoryCommandHandler> _logger)
    {
        this._riskCategoryRepository = _riskCategoryRepository;
        this._mapper = _mapper;
        this._uow = _uow;
        this._logger = _logger;
    }

    public async Task<ServiceResponse<RiskCategoryDto>> Handle(AddRiskCategoryCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // Both sides are lowercased, so "Supplier" and "SUPPLIER" count as the same name.
            var isNameExist = await _riskCategoryRepository.All.Where(s => s.Name.ToLower() == request.Name.ToLower())?.FirstOrDefaultAsync();

            if (isNameExist != null)
            {
                return ServiceResponse<RiskCategoryDto>.Return409($"RiskCategory name is already exist");
            }

            // The entity's shape comes from the AutoMapper profile for this command.
            // Repository.Add only stages the entity; nothing is written until SaveAsync.
            var entity = _mapper.Map<RiskCategory>(request);
            _riskCategoryRepository.Add(entity);
            // A negative save result is treated as failure. Zero or more counts as success.
            if (await _uow.SaveAsync(cancellationToken) < 0)
            {
                return ServiceResponse<RiskCategoryDto>.Return500();
            }
            // The entity is mapped after saving, so any values set during the save appear in the
            // DTO.
            return ServiceResponse<RiskCategoryDto>.ReturnResultWith201(_mapper.Map<RiskCategoryDto>(entity));
        }
        catch(Exception ex)
        {
            // The exception goes only to the log. The caller gets a generic message.
            _logger.LogError(ex, "Error while saving RiskCategory");
            return ServiceResponse<RiskCategoryDto>.Return500($"Error while saving RiskCategory");
        }
    }
}
