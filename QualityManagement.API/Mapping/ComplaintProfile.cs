/*
 * AutoMapper profile for complaints and their types, attachments, comments, investigations, root
 * causes and actions. Unlike most profiles here, a missing navigation gives an empty string, not
 * null, for a display name. A present user gives FirstName, a space and LastName.
 */
using AutoMapper;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.MediatR;

namespace QualityManagement.API.Mapping
{
    public class ComplaintProfile : Profile
    {
        public ComplaintProfile()
        {
            CreateMap<ComplaintType, ComplaintTypeDto>();
            CreateMap<AddComplaintTypeCommand, ComplaintType>();
            CreateMap<UpdateComplaintTypeCommand, ComplaintType>();

            CreateMap<AddComplaintCommand, Complaint>();
            CreateMap<UpdateComplaintCommand, Complaint>();
            // AsignToName is empty when AssignedTo is null, and ComplaintTypeName is empty when
            // ComplaintType is null.
            CreateMap<Complaint, ComplaintDto>()
                .ForMember(d => d.AsignToName, o => o.MapFrom(s => s.AssignedTo != null ? s.AssignedTo.FirstName + " " + s.AssignedTo.LastName : ""))
                .ForMember(d => d.ComplaintTypeName, o => o.MapFrom(s => s.ComplaintType != null ? s.ComplaintType.Name : ""));
            // The log row points back to the complaint through ComplaintId; other members are
            // copied by matching name.
            CreateMap<Complaint, ComplaintLog>()
                .ForMember(d => d.ComplaintId, o => o.MapFrom(s => s.Id));

            CreateMap<AddComplaintAttachmentCommand, ComplaintAttachment>();
            CreateMap<ComplaintAttachment, ComplaintAttachmentDto>();
            CreateMap<ComplaintAttachmentChunk, ComplaintAttachmentChunkDto>();

            CreateMap<AddComplaintCommentCommand, ComplaintComment>();
            CreateMap<ComplaintComment, ComplaintCommentDto>()
                .ForMember(d => d.CommentedByName, o => o.MapFrom(s => s.CommentedBy != null ? s.CommentedBy.FirstName + " " + s.CommentedBy.LastName : ""));

            CreateMap<AddComplaintInvestigationCommand, ComplaintInvestigation>();
            CreateMap<UpdateComplaintInvestigationCommand, ComplaintInvestigation>();
            CreateMap<ComplaintInvestigation, ComplaintInvestigationDto>();

            // Root causes are only added from a command here; no update command is mapped for
            // them.
            CreateMap<AddComplaintRootCauseCommand, ComplaintRootCause>();
            CreateMap<ComplaintRootCause, ComplaintRootCauseDto>()
                .ForMember(d => d.CreatedByName, o => o.MapFrom(s => s.CreatedBy != null ? s.CreatedBy.FirstName + " " + s.CreatedBy.LastName : ""));

            // Actions are only updated from a command; no add command is mapped for them here.
            CreateMap<UpdateComplaintActionCommand, ComplaintAction>();
            CreateMap<ComplaintAction, ComplaintActionDto>()
                .ForMember(d => d.ResponsibleName, o => o.MapFrom(s => s.Responsible != null ? s.Responsible.FirstName + " " + s.Responsible.LastName : ""));
        }
    }
}
