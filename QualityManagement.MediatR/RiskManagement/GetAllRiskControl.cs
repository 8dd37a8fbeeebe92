/*
 * Returns every risk control of the risk named by the query's RiskId, with each control's
 * responsible user loaded and the list mapped to DTOs. The lookup goes through the control
 * repository. Any exception is logged and turned into a 500 response.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository.RiskManagment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR.RiskManagement
{
    public class GetAllRiskControl : IRequest<ServiceResponse<List<RiskControlDto>>>
    {
        /// <summary>
        /// Controls are matched on this id; an id with no controls yields an empty list, not an
        /// error.
        /// </summary>
        public Guid RiskId { get; set; }
    }

    public class GetAllRiskControlHandler : IRequestHandler<GetAllRiskControl, ServiceResponse<List<RiskControlDto>>>
    {
        private readonly IRiskControlRepository _riskControlRepository;
        private readonly IMapper _mapper;
        private readonly ILogger<GetAllRiskControlHandler> _logger;

        public GetAllRiskControlHandler(IRiskControlRepository _riskControlRepository, IMapper _mapper, ILogger<GetAllRiskControlHandler> _logger) =>
            (this._riskControlRepository, this._mapper, this._logger) = (_riskControlRepository, _mapper, _logger);




        public async Task<ServiceResponse<List<RiskControlDto>>> Handle(GetAllRiskControl request, CancellationToken cancellationToken)
        {
            try
            {
                // Include loads each control's responsible user in the same query, so the DTO
                // mapping has it to hand. The list is fully read before mapping.
                var query = await _riskControlRepository.All.Include(c => c.ResponsibleBy).Where(c => c.RiskId == request.RiskId).ToListAsync();
                        
                return ServiceResponse<List<RiskControlDto>>.ReturnResultWith201(_mapper.Map<List<RiskControlDto>>(query));
            }
            catch (Exception ex)
            {
                // The exception is logged with its details, while the caller gets only the generic
                // message below.
                _logger.LogError(ex, "Error while Getting A RiskControles");
                return ServiceResponse<List<RiskControlDto>>.Return500("Error while Getting A RiskControles");
            }
        }



      
    }
}
