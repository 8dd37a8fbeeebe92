/*
 * AutoMapper profile mapping stored log entries to their DTO by member name.
 */
using AutoMapper;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;

namespace QualityManagement.API.Mapping
{
    public class NLogProfile : Profile
    {
        public NLogProfile()
        {
            CreateMap<NLog, NLogDto>();
        }
    }
}
