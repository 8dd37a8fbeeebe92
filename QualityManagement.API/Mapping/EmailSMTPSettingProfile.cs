/*
 * AutoMapper profile for the SMTP setting: entity to DTO, and the add command to the entity, by
 * matching member names.
 */
using AutoMapper;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.MediatR;

namespace QualityManagement.API.Mapping
{
    public class EmailSMTPSettingProfile : Profile
    {
        public EmailSMTPSettingProfile()
        {
            CreateMap<EmailSMTPSetting, EmailSMTPSettingDto>();
            CreateMap<AddEmailSMTPSettingCommand, EmailSMTPSetting>();
        }
    }
}
