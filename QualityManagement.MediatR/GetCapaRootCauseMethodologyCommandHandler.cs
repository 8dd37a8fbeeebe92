/*
 * Answers GetCapaRootCauseMethodologyCommand by finding one methodology by its Id and mapping it
 * to CapaRootCauseMethodologyDto with AutoMapper. Nothing is written, so no unit of work is
 * involved. A missing record gives 404 "Not Found", a found one gives 200 with the mapped DTO, and
 * any exception is logged and returned as a 500 with no message.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetCapaRootCauseMethodologyCommandHandler : IRequestHandler<GetCapaRootCauseMethodologyCommand, ServiceResponse<CapaRootCauseMethodologyDto>>
    {
        private readonly ICapaRootCauseMethodologyRepository _capaRootCauseMethodologyRepository;
        private readonly IMapper _mapper;
        private readonly ILogger<GetCapaRootCauseMethodologyCommandHandler> _logger;

        public GetCapaRootCauseMethodologyCommandHandler(ICapaRootCauseMethodologyRepository _capaRootCauseMethodologyRepository, IMapper _mapper, ILogger<GetCapaRootCauseMethodologyCommandHandler> _logger)
        {
            this._capaRootCauseMethodologyRepository = _capaRootCauseMethodologyRepository;
            this._mapper = _mapper;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<CapaRootCauseMethodologyDto>> Handle(GetCapaRootCauseMethodologyCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Both the lookup and the mapping run inside the try, so a failing mapping is also
                // caught and reported as 500.
                var data = await _capaRootCauseMethodologyRepository.FindAsync(request.Id);
                if (data == null)
                {
                    return ServiceResponse<CapaRootCauseMethodologyDto>.Return404("Not Found");
                }
                return ServiceResponse<CapaRootCauseMethodologyDto>.ReturnResultWith200(_mapper.Map<CapaRootCauseMethodologyDto>(data));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $" Error while Get CapaRootCauseMethodology");
                return ServiceResponse<CapaRootCauseMethodologyDto>.Return500();
            }
        }
    }
}
