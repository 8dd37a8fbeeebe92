/*
 * AutoMapper profile for modules, pages and actions to DTOs, and the add-page command to a page.
 */
using AutoMapper;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.MediatR;

namespace QualityManagement.API.Mapping
{
    public class PageProfile : Profile
    {
        public PageProfile()
        {
            CreateMap<Module, ModuleDto>();
            CreateMap<Page, PageDto>();
            // Qualified so it isn't taken for System.Action.
            CreateMap<Data.Action, ActionDto>();
            CreateMap<AddPageCommand, Page>();
        }
    }
}
