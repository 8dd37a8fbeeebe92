/*
 * Loads one risk together with its related records, maps it to a DTO and wraps it in a service
 * response. A match goes out as the 201-shaped success, and any exception becomes a logged 500, so
 * callers always get a response object rather than an exception.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Entities.RiskManagment;
using QualityManagement.Helper;
using Microsoft.Extensions.Logging;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Domain;
using QualityManagement.Repository.RiskManagment;

namespace QualityManagement.MediatR.RiskManagement
{
    /// <summary>
    /// Returns a single risk by id, or a 404 response when no row matches.
    /// </summary>
    public class GetRiskCommandHandler : IRequestHandler<GetRiskCommand, ServiceResponse<RiskDto>>
    {
        private readonly IRiskRepository _riskRepository;
        private readonly IMapper _mapper;
        private readonly ILogger<GetRiskCommandHandler> _logger;

        public GetRiskCommandHandler(IRiskRepository _riskRepository,IMapper _mapper, ILogger<GetRiskCommandHandler> _logger)
        {
            this._riskRepository = _riskRepository;
            this._mapper = _mapper;
            this._logger = _logger;


        }
        public async Task<ServiceResponse<RiskDto>> Handle(GetRiskCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Category, assignee and creator load in one call, and each control's responsible
                // user and each review's reviewer load through ThenInclude, so the mapped DTO can
                // carry these nested objects; filtering by id yields the row or null.
                var record = await _riskRepository.AllIncluding(c => c.RiskCategory, c => c.AssignedTo, c => c.CreatedUser)
                    .Include(c => c.RiskControls).ThenInclude(c => c.ResponsibleBy)
                    .Include(c => c.RiskReviews).ThenInclude(c => c.Reviewer)
                    .Where(c => c.Id == request.Id).FirstOrDefaultAsync();
                if (record == null)
                {
                    return ServiceResponse<RiskDto>.Return404(" risk not found");
                }
           
                // Success goes through the 201 result even though nothing is created; callers read
                // this as the ordinary success shape.
                return ServiceResponse<RiskDto>.ReturnResultWith201(_mapper.Map<RiskDto>(record));
            }
            catch (Exception e)
            {
                // Failures from the query or the mapping are logged with the exception and
                // answered with a fixed message, so the caller sees no internal detail.
                _logger.LogError(e, "Error while getting Risk");
                return ServiceResponse<RiskDto>.Return500("Error while getting Risk");
            }
        }
    }
}
