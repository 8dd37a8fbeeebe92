/*
 * Returns every non-conformance response type as a list of DTOs. The command carries no data. The
 * handler reads the whole repository set with no filter, paging or ordering, maps the entities in
 * one AutoMapper call and wraps the list with ReturnResultWith200. Any exception is logged and
 * turned into Return500 with no message.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{    
    /// <summary>
    /// Has no parameters; sending it is enough to request the full list.
    /// </summary>
    public class GetAllNonConformanceResponseTypeCommand : IRequest<ServiceResponse<List<NonConformanceResponseTypeDto>>>
    {
        
    }

    public class GetAllNonConformanceResponseTypeCommandHandler : IRequestHandler<GetAllNonConformanceResponseTypeCommand, ServiceResponse<List<NonConformanceResponseTypeDto>>>
    {
        private readonly INonConformanceResponseTypeRepository _nonConformanceResponseTypeRepository;
        private readonly IMapper _mapper;
        private readonly ILogger<GetAllNonConformanceResponseTypeCommandHandler> _logger;
        public GetAllNonConformanceResponseTypeCommandHandler(INonConformanceResponseTypeRepository _nonConformanceResponseTypeRepository
            , IMapper _mapper
            , ILogger<GetAllNonConformanceResponseTypeCommandHandler> _logger)
        {
            this._nonConformanceResponseTypeRepository = _nonConformanceResponseTypeRepository; ;
            this._mapper = _mapper;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<List<NonConformanceResponseTypeDto>>> Handle(GetAllNonConformanceResponseTypeCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // When there are no rows the query yields an empty list. That list is mapped and
                // returned as a success, not as a not-found result.
                var responseTypes = await _nonConformanceResponseTypeRepository.All.ToListAsync();
                return ServiceResponse<List<NonConformanceResponseTypeDto>>.ReturnResultWith200(_mapper.Map<List<NonConformanceResponseTypeDto>>(responseTypes));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error get all NonConformanceTypeResponse");
                return ServiceResponse<List<NonConformanceResponseTypeDto>>.Return500();
            }
        }
    }
}
