/*
 * Creates a CapaRootCauseMethodology from an add request and returns it as a DTO inside a
 * ServiceResponse. The handler first rejects a name that already exists, ignoring case. It then
 * maps the request to an entity, gives the entity a new Guid, adds it through the repository and
 * commits through the unit of work. Success gives 201, a duplicate name gives 409, and a negative
 * save count or any thrown exception gives 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.VisualBasic;
using QualityManagement.Common;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace QualityManagement.MediatR;

public class AddCapaRootCauseMethodologyCommandHandler : IRequestHandler<AddCapaRootCauseMethodologyCommand, ServiceResponse<CapaRootCauseMethodologyDto>>
{
	private readonly ICapaRootCauseMethodologyRepository _capaRootCauseMethodologyRepository;
	private readonly IMapper _mapper;
	private readonly IUnitOfWork<QMSDbContext> _uow;
	private readonly ILogger<AddCourseCommandHandler> _logger;

	public AddCapaRootCauseMethodologyCommandHandler(ICapaRootCauseMethodologyRepository _capaRootCauseMethodologyRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<AddCourseCommandHandler> logger)
	{
		this._capaRootCauseMethodologyRepository = _capaRootCauseMethodologyRepository;
		this._mapper = _mapper;
		this._uow = _uow;
		_logger = logger;
	}

	public async Task<ServiceResponse<CapaRootCauseMethodologyDto>> Handle(AddCapaRootCauseMethodologyCommand request, CancellationToken cancellationToken)
	{
		try
		{
			// Both sides are lowered, so "Fishbone" and "FISHBONE" count as the same name and the
			// second add gets 409.
			var exist = await _capaRootCauseMethodologyRepository.All.Where(s => s.Name.ToLower() == request.Name.ToLower()).FirstOrDefaultAsync();
			if (exist != null)
			{
				return ServiceResponse<CapaRootCauseMethodologyDto>.Return409("CapaRootCauseMethodology name is already exist");
			}

			var entity = _mapper.Map<CapaRootCauseMethodology>(request);

			// The Id is set before Add, so the DTO returned with 201 carries the same key that is
			// saved.
			entity.Id = Guid.NewGuid();
			_capaRootCauseMethodologyRepository.Add(entity);

			var res = await _uow.SaveAsync(cancellationToken);

			if (res < 0)
			{
				return ServiceResponse<CapaRootCauseMethodologyDto>.Return500();
			}

			return ServiceResponse<CapaRootCauseMethodologyDto>.ReturnResultWith201(_mapper.Map<CapaRootCauseMethodologyDto>(entity));
		}
		catch (Exception ex)
		{
			// Exceptions from the lookup, the mapping or the save are logged and become a 500 with
			// a fixed message instead of being rethrown.
			_logger.LogError(ex, "Error while saving CapaRootCauseMethodology");
			return ServiceResponse<CapaRootCauseMethodologyDto>.Return500("Error while saving CapaRootCauseMethodology");
		}
	}
}
