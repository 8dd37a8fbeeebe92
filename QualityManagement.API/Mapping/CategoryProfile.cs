/*
 * AutoMapper profile that stamps new categories, from either add command, with the caller's id and
 * the current UTC time.
 */
using AutoMapper;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.MediatR;

namespace QualityManagement.API.Mapping
{
    public class CategoryProfile : Profile
    {
        public CategoryProfile()
        {
            CreateMap<Category, CategoryDto>();
            // CreatedDate and ModifiedDate each call DateTime.UtcNow, so the two can differ by a
            // few ticks.
            CreateMap<AddCategoryCommand, Category>()
                .ForMember(c => c.CreatedBy, o => o.MapFrom<CurrentUserIdResolver>())
                .ForMember(c => c.CreatedDate, o => o.MapFrom(c => DateTime.UtcNow))
                .ForMember(c => c.ModifiedDate, o => o.MapFrom(c => DateTime.UtcNow));
            CreateMap<AddCategoryAssignToMeCommand, Category>()
                .ForMember(c => c.CreatedBy, o => o.MapFrom<CurrentUserIdResolver>())
                .ForMember(c => c.CreatedDate, o => o.MapFrom(c => DateTime.UtcNow))
                .ForMember(c => c.ModifiedDate, o => o.MapFrom(c => DateTime.UtcNow));
        }
    }
}
