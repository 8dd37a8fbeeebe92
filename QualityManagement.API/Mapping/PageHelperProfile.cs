/*
 * AutoMapper profile mapping page helpers to their DTO, and the create command to the entity, by
 * member name.
 */
using AutoMapper;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.MediatR;

namespace QualityManagement.API.Mapping
{
    public class PageHelperProfile : Profile
    {
        public PageHelperProfile()
        {
            CreateMap<PageHelper, PageHelperDto>();
            CreateMap<CreatePageHelperCommand, PageHelper>();
        }
    }
}
