/*
 * Lists every review recorded for one risk, filtered by the request's RiskId, with each review's
 * Reviewer user loaded alongside so the mapping to RiskReviewDto can include reviewer details. The
 * result is a 200 response, and errors are logged and turned into a 500 with a message.
 */
using AutoMapper;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Helper;
using QualityManagement.Repository.RiskManagment;
using Microsoft.EntityFrameworkCore;
using MediatR;
using Microsoft.Extensions.Logging;

namespace QualityManagement.MediatR.RiskManagement
{
    public class GetAllRiskReviewCommandHandler : IRequestHandler<GetAllRiskReviewCommand, ServiceResponse<List<RiskReviewDto>>>
    {
        private readonly IRiskReviewRepository _riskReviewRepository;
        private readonly IMapper _mapper;
        private readonly ILogger<GetAllRiskReviewCommandHandler> _logger;

        public GetAllRiskReviewCommandHandler(IRiskReviewRepository _riskReviewRepository,
            IMapper _mapper, ILogger<GetAllRiskReviewCommandHandler> _logger)
        {
            this._riskReviewRepository = _riskReviewRepository;
            this._mapper = _mapper;
            this._logger = _logger;

        }

        public async Task<ServiceResponse<List<RiskReviewDto>>> Handle(GetAllRiskReviewCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Include loads the Reviewer navigation in the same query. A risk with no reviews
                // yields an empty list, which is still returned with a 200.
                var itms = await _riskReviewRepository.All.Include(c => c.Reviewer).Where(c => c.RiskId == request.RiskId).ToListAsync();
                return ServiceResponse<List<RiskReviewDto>>.ReturnResultWith200(_mapper.Map<List<RiskReviewDto>>(itms));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while getting RiskReviews");
                return ServiceResponse<List<RiskReviewDto>>.Return500("Error while gettingg RiskReviews");
            }
        }
    }
}
