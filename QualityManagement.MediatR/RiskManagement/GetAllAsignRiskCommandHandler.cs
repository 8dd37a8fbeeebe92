/*
 * Returns every risk that concerns the current user: risks assigned to them, risks with a review
 * they are the reviewer on, and risks with a control they are responsible for. Reviews and
 * controls are loaded only where they belong to that user, each with its user. Category, assignee,
 * creator and attachments are loaded in full. The entities are mapped to RiskDto, and any
 * exception is logged and turned into a 500 response.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Helper;
using QualityManagement.Repository.RiskManagment;

namespace QualityManagement.MediatR.RiskManagement;

public class GetAllAsignRiskCommandHandler : IRequestHandler<GetAllAsignRiskCommand, ServiceResponse<List<RiskDto>>>
{
    private readonly IRiskRepository _riskRepository;
    private readonly IMapper _mapper;
    private readonly ILogger<GetRiskCommandHandler> _logger;
    private readonly UserInfoToken _userInfoToken;
    
    public GetAllAsignRiskCommandHandler(IRiskRepository _riskRepository, IMapper _mapper, ILogger<GetRiskCommandHandler> _logger, UserInfoToken _userInfoToken)
    {
        this._riskRepository = _riskRepository;
        this._mapper = _mapper;
        this._logger = _logger;
        this._userInfoToken = _userInfoToken;
    }
    
    public async Task<ServiceResponse<List<RiskDto>>> Handle(GetAllAsignRiskCommand request, CancellationToken cancellationToken)
    {
        try
        {
            var userId = _userInfoToken.Id;

            // The filtered includes trim RiskReviews and RiskControls to the user's own entries,
            // so a risk matched only by assignment comes back with empty review and control lists.
            // The Where keeps a risk if any one of the three conditions holds.
            var risks = await _riskRepository.All.Include(r => r.RiskCategory).Include(r => r.AssignedTo).Include(r => r.CreatedUser).Include(r => r.RiskReviews.Where(rr => rr.ReviewerId == userId)).ThenInclude(rr => rr.Reviewer).Include(r => r.RiskControls.Where(rc => rc.ResponsibleId == userId)).ThenInclude(rc => rc.ResponsibleBy).Include(r => r.RiskAttachments).Where(r => r.AssignedToId == userId || r.RiskReviews.Any(rr => rr.ReviewerId == userId) || r.RiskControls.Any(rc => rc.ResponsibleId == userId)).ToListAsync();

                  
            return ServiceResponse<List<RiskDto>>.ReturnResultWith201(_mapper.Map<List<RiskDto>>(risks));
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error while getting asign Risks");
              return ServiceResponse<List<RiskDto>>.Return500("Error while getting asign Risk");

        }
    }
}
