/*
 * Reads every CapaRootCauseMethodology row through the repository's All query and returns the rows
 * mapped to DTOs with status 200. No filter, order or paging is applied, so the list holds
 * whatever the query yields. An empty table gives an empty list, not an error.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace QualityManagement.MediatR;

public class GetAllCapaRootCauseMethodologyCommandHandler : IRequestHandler<GetAllCapaRootCauseMethodologyCommand, ServiceResponse<List<CapaRootCauseMethodologyDto>>>
{
	private readonly ICapaRootCauseMethodologyRepository _capaRootCauseMethodologyRepository;
	private readonly IMapper _mapper;
	private readonly ILogger<GetAllCapaRootCauseMethodologyCommandHandler> _logger;

	public GetAllCapaRootCauseMethodologyCommandHandler(ICapaRootCauseMethodologyRepository _capaRootCauseMethodologyRepository,
		IMapper _mapper,
		ILogger<GetAllCapaRootCauseMethodologyCommandHandler> _logger)
	{
		this._capaRootCauseMethodologyRepository = _capaRootCauseMethodologyRepository;
		this._mapper = _mapper;
		this._logger = _logger;
	}

	public async Task<ServiceResponse<List<CapaRootCauseMethodologyDto>>> Handle(GetAllCapaRootCauseMethodologyCommand request, CancellationToken cancellationToken)
	{
		try
		{
			// ToListAsync runs with the cancellation token, so a cancelled request raises an
			// exception that the catch below turns into a 500.
			var result = await _capaRootCauseMethodologyRepository.All.ToListAsync(cancellationToken);
			return ServiceResponse<List<CapaRootCauseMethodologyDto>>.ReturnResultWith200(_mapper.Map<List<CapaRootCauseMethodologyDto>>(result));
		}
		catch (Exception ex)
		{
			// Every failure is logged with its exception and answered with a plain 500 that
			// carries no data.
			_logger.LogError(ex, "Error while get All CapaRootCauseMethodology");
			return ServiceResponse<List<CapaRootCauseMethodologyDto>>.Return500();
		}
	}
}
