using AutoMapper;
using QualityManagement.Data;
using QualityManagement.Data.Dto;

namespace QualityManagement.API.Mapping
{
    public class UserProfile : Profile
    {
        public UserProfile()
        {
            CreateMap<User, UserDto>();
            CreateMap<UserRoleDto, UserRole>();
            // A claim without a value can't be put into a token: the value is empty, as in the seed.
            CreateMap<UserClaimDto, UserClaim>().ForMember(c => c.ClaimValue, o => o.MapFrom(_ => string.Empty));
        }
    }
}
