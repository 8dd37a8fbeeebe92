/*
 * AutoMapper profile for non-conformances, their responses, response types and response
 * attachments, with log rows copied from the non-conformance. Display names are null when their
 * navigation isn't loaded. A user's name is FirstName, a space, then LastName.
 */
using AutoMapper;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.MediatR;

namespace QualityManagement.API.Mapping
{
    public class NonConformanceProfile : Profile
    {
        public NonConformanceProfile()
        {
            // The command's NcNumber is mapped onto NCNumber explicitly, in both the add and the
            // update maps.
            CreateMap<AddNonConformanceCommand, NonConformance>()
                .ForMember(d => d.NCNumber, o => o.MapFrom(s => s.NcNumber));
            CreateMap<UpdateNonConformanceCommand, NonConformance>()
                .ForMember(d => d.NCNumber, o => o.MapFrom(s => s.NcNumber));
            // A log row doesn't copy the non-conformance's Id. NonConformanceId points back to it,
            // and CreatedDate is the time of copying.
            CreateMap<NonConformance, NonConformanceLog>()
                .ForMember(d => d.Id, o => o.Ignore())
                .ForMember(d => d.NonConformanceId, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.CreatedDate, o => o.MapFrom(s => DateTime.UtcNow));
            CreateMap<NonConformance, NonConformanceDto>()
                .ForMember(d => d.ReportedByName, o => o.MapFrom(s => s.ReportedBy == null ? null : s.ReportedBy.FirstName + " " + s.ReportedBy.LastName))
                .ForMember(d => d.AuditTitle, o => o.MapFrom(s => s.Audit == null ? null : s.Audit.Title));
            // Three navigations feed the names: ResponseType, ResponsiblePerson and VerifiedBy.
            CreateMap<NonConformanceResponse, NonConformanceResponseDto>()
                .ForMember(d => d.ResponseTypeName, o => o.MapFrom(s => s.ResponseType == null ? null : s.ResponseType.Name))
                .ForMember(d => d.ResponsiblePersonName, o => o.MapFrom(s => s.ResponsiblePerson == null ? null : s.ResponsiblePerson.FirstName + " " + s.ResponsiblePerson.LastName))
                .ForMember(d => d.VerifiedByName, o => o.MapFrom(s => s.VerifiedBy == null ? null : s.VerifiedBy.FirstName + " " + s.VerifiedBy.LastName));
            // Responses are only updated from a command here; response attachments and their
            // chunks only map out.
            CreateMap<UpdateNonConformanceResponseCommand, NonConformanceResponse>();
            CreateMap<NonConformanceRespAttachment, NonConformanceRespAttachmentDto>();
            CreateMap<NonConformanceRespAttachmentChunk, NonConformanceRespAttachmentChunkDto>();
            CreateMap<NonConformanceResponseType, NonConformanceResponseTypeDto>();
            CreateMap<AddNonConformanceResponseTypeCommand, NonConformanceResponseType>();
            CreateMap<UpdateNonConformanceResponseTypeCommand, NonConformanceResponseType>();
        }
    }
}
