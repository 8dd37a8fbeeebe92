/*
 * AutoMapper profile for Capa requests and their actions, reviews, root causes, methodologies and
 * attachments. Commands map onto entities by matching member names. Entity-to-DTO maps add display
 * names, each null when its navigation isn't loaded. A user's full name is FirstName, a space,
 * then LastName.
 */
using AutoMapper;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.MediatR;

namespace QualityManagement.API.Mapping
{
    public class CapaProfile : Profile
    {
        public CapaProfile()
        {
            CreateMap<AddCapaRequestCommand, CapaRequest>();
            // The change time is what the on-time completion rate compares with the due date.
            CreateMap<UpdateCapaRequestCommand, CapaRequest>()
                .ForMember(d => d.ModifiedDate, o => o.MapFrom(s => DateTime.UtcNow));
            // Copies a request into a log row: the request's Id is not copied, CapaRequestId
            // points back to the request, and CreatedDate is the moment of copying, not the
            // request's own creation time.
            CreateMap<CapaRequest, CapaRequestLog>()
                .ForMember(d => d.Id, o => o.Ignore())
                .ForMember(d => d.CapaRequestId, o => o.MapFrom(s => s.Id))
                .ForMember(d => d.CreatedDate, o => o.MapFrom(s => DateTime.UtcNow));
            // The related non-conformance and audit give their titles; a request with neither gets
            // null for both.
            CreateMap<CapaRequest, CapaRequestDto>()
                .ForMember(d => d.RaisedByName, o => o.MapFrom(s => s.RaisedBY == null ? null : s.RaisedBY.FirstName + " " + s.RaisedBY.LastName))
                .ForMember(d => d.NonConformanceTitle, o => o.MapFrom(s => s.NonConformance == null ? null : s.NonConformance.Title))
                .ForMember(d => d.AuditTitle, o => o.MapFrom(s => s.Audit == null ? null : s.Audit.Title));
            CreateMap<AddCapaActionCommand, CapaAction>();
            CreateMap<UpdateCapaActionCommand, CapaAction>();
            CreateMap<CapaAction, CapaActionDto>()
                .ForMember(d => d.AssignToName, o => o.MapFrom(s => s.AssignTo == null ? null : s.AssignTo.FirstName + " " + s.AssignTo.LastName))
                .ForMember(d => d.CreatedByName, o => o.MapFrom(s => s.CreatedByUser == null ? null : s.CreatedByUser.FirstName + " " + s.CreatedByUser.LastName));
            CreateMap<AddCapaReviewCommand, CapaReview>();
            CreateMap<UpdateCapaReviewCommand, CapaReview>();
            CreateMap<CapaReview, CapaReviewDto>()
                .ForMember(d => d.ReviewedByName, o => o.MapFrom(s => s.ReviewedBy == null ? null : s.ReviewedBy.FirstName + " " + s.ReviewedBy.LastName));
            CreateMap<AddCapaRootCauseMethodologyCommand, CapaRootCauseMethodology>();
            CreateMap<UpdateCapaRootCauseMethodologyCommand, CapaRootCauseMethodology>();
            CreateMap<CapaRootCauseMethodology, CapaRootCauseMethodologyDto>();
            CreateMap<AddCapaRootCauseCommand, CapaRootCause>();
            CreateMap<UpdateCapaRootCauseCommand, CapaRootCause>();
            // The methodology name comes from the CapaRootCauseMethodology navigation, so it must
            // be loaded for the name to be set.
            CreateMap<CapaRootCause, CapaRootCauseDto>()
                .ForMember(d => d.MethodologyName, o => o.MapFrom(s => s.CapaRootCauseMethodology == null ? null : s.CapaRootCauseMethodology.Name))
                .ForMember(d => d.CreatedByName, o => o.MapFrom(s => s.CreatedBy == null ? null : s.CreatedBy.FirstName + " " + s.CreatedBy.LastName));
            // Attachments map one way, from the add command; their chunks only go out as DTOs.
            CreateMap<AddCapaAttechmentCommand, CapaAttachment>();
            CreateMap<CapaAttachment, CapaAttachmentDto>();
            CreateMap<CapaAttachmentChunk, CapaAttachmentChunkDto>();
        }
    }
}
