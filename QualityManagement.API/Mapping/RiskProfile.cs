/*
 * AutoMapper profile for risks, their categories, controls and reviews, plus the risk log. Risk
 * display names are empty strings, not null, when the user isn't loaded. A present user gives
 * FirstName, a space and LastName.
 */
using AutoMapper;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Data.Entities;
using QualityManagement.MediatR;
using QualityManagement.MediatR.RiskManagement;

namespace QualityManagement.API.Mapping
{
    public class RiskProfile : Profile
    {
        public RiskProfile()
        {
            CreateMap<Risk, RiskDto>()
                .ForMember(c => c.AssignedToName, o => o.MapFrom(c => c.AssignedTo != null ? c.AssignedTo.FirstName + " " + c.AssignedTo.LastName : ""))
                .ForMember(c => c.CreatedByName, o => o.MapFrom(c => c.CreatedUser != null ? c.CreatedUser.FirstName + " " + c.CreatedUser.LastName : ""));
            // Risks are only updated from a command here; categories are only added.
            CreateMap<UpdateRiskCommand, Risk>();
            // The log row takes the risk's ids, not its loaded users and category, which may be the old ones.
            CreateMap<Risk, RiskLog>().ForMember(c => c.RiskId, o => o.MapFrom(c => c.Id))
                .ForMember(c => c.AssignedTo, o => o.Ignore()).ForMember(c => c.RiskCategory, o => o.Ignore());
            CreateMap<RiskCategory, RiskCategoryDto>();
            CreateMap<AddRiskCategoryCommand, RiskCategory>();
            // Controls and reviews map both their add and update commands.
            CreateMap<RiskControl, RiskControlDto>();
            CreateMap<AddRiskControlCommand, RiskControl>();
            CreateMap<UpdateRiskControlCommand, RiskControl>();
            CreateMap<RiskReview, RiskReviewDto>();
            CreateMap<AddRiskReviewCommand, RiskReview>();
            CreateMap<UpdateRiskReviewCommand, RiskReview>();
        }
    }
}
