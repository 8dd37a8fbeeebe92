/*
 * Lists the root causes recorded for one CAPA request, loading each item's methodology and creator
 * in the same query so the mapped DTOs carry them. A request with no root causes gives an empty
 * list with a 200, and any exception is logged and reported as a 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetCapaRootCauseCommandHandler :IRequestHandler<GetCapaRootCauseCommand, ServiceResponse<List<CapaRootCauseDto>>>
    {
        private readonly ICapaRootCauseRepository _capaRootCauseRepository;
        private readonly IMapper _mapper;
        private readonly ILogger<GetCapaRootCauseCommandHandler> _logger;

        public GetCapaRootCauseCommandHandler(ICapaRootCauseRepository _capaRootCauseRepository, IMapper _mapper, ILogger<GetCapaRootCauseCommandHandler> _logger)
        {
            this._capaRootCauseRepository = _capaRootCauseRepository;
            this._mapper = _mapper;
            this._logger = _logger;
        }
        public async Task<ServiceResponse<List<CapaRootCauseDto>>> Handle(GetCapaRootCauseCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The Include calls load the navigation properties that the mapper reads; without
                // them those related objects may not be loaded when the DTOs are built.
                var capaRootCauses = await _capaRootCauseRepository.All
                    .Include(c=>c.CapaRootCauseMethodology)
                    .Include(c=>c.CreatedBy)
                    .Where(c => c.CapaRequestId == request.CapaRequestId).ToListAsync();
                return ServiceResponse<List<CapaRootCauseDto>>.ReturnResultWith200(_mapper.Map<List<CapaRootCauseDto>>(capaRootCauses));             
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while getting CapaRootCause");
                return ServiceResponse<List<CapaRootCauseDto>>.Return500("Error while getting CapaRootCause");
            }
        }
    }
}
