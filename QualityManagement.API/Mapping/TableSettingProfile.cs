/*
 * Lets AutoMapper turn a stored MatTableSetting into a MatTableSettingDto, matching their members
 * by name.
 */
using AutoMapper;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;

namespace QualityManagement.API.Mapping
{
    public class TableSettingProfile : Profile
    {
        public TableSettingProfile()
        {
            CreateMap<MatTableSetting, MatTableSettingDto>();
        }
    }
}
