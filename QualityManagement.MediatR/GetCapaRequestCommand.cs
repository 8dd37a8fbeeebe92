/*
 * Fetches one CAPA request by Id and returns it as a DTO inside a ServiceResponse. The handler
 * loads the entity together with its NonConformance, Audit and RaisedBY navigations so the mapper
 * can fill in related data. It answers 404 when no row matches, and 500 with a log entry when the
 * query or the mapping throws.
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
    public class GetCapaRequestCommand : IRequest<ServiceResponse<CapaRequestDto>>
    {
        public Guid Id { get; set; }
    }
    public class GetCapaRequestCommandHandler : IRequestHandler<GetCapaRequestCommand, ServiceResponse<CapaRequestDto>>
    {
        private ICapaRequestRepository _capaRequestRepository;
        private ILogger<GetCapaRequestCommandHandler> _logger;
        private IMapper _mapper;
        public GetCapaRequestCommandHandler(ICapaRequestRepository _capaRequestRepository, ILogger<GetCapaRequestCommandHandler> _logger, IMapper _mapper)
        {
            this._capaRequestRepository = _capaRequestRepository;
            this._logger = _logger;
            this._mapper = _mapper;
        }
        public async Task<ServiceResponse<CapaRequestDto>> Handle(GetCapaRequestCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The three Include calls load the related rows in this same query; without them,
                // this query does not load those navigations for the mapper.
                var capa = await _capaRequestRepository.All
                    .Include(c => c.NonConformance)
                    .Include(c => c.Audit)
                    .Include(c => c.RaisedBY)
                    .Where(c => c.Id == request.Id).FirstOrDefaultAsync();
                if (capa == null)
                {
                    return ServiceResponse<CapaRequestDto>.Return404("CapaRequest not found");
                }
                // Mapping happens inside the try block, so a mapping failure also ends in the 500
                // response.
                return ServiceResponse<CapaRequestDto>.ReturnResultWith200(_mapper.Map<CapaRequestDto>(capa));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while getting CapaRequest.");
                return ServiceResponse<CapaRequestDto>.Return500("Error while getting CapaRequest.");
            }
        }
    }
}
