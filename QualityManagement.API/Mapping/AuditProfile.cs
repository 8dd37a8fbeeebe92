/*
 * AutoMapper profile for audits, their responses, reviewers, templates and attachments. Commands
 * become entities and entities become DTOs by matching member names, and audits and responses are
 * also copied into log rows. Display names are null, not empty, when their navigation is missing;
 * a name joins FirstName, a space and LastName, so "A" and "B" give "A B".
 */
using AutoMapper;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.MediatR;

namespace QualityManagement.API.Mapping
{
    public class AuditProfile : Profile
    {
        public AuditProfile()
        {
            CreateMap<AddAuditCommand, Audit>();
            CreateMap<Audit, AuditDto>()
                .ForMember(d => d.AuditTemplateName, o => o.MapFrom(s => s.AuditTemplate == null ? null : s.AuditTemplate.Name))
                .ForMember(d => d.AuditorName, o => o.MapFrom(s => s.Auditor == null ? null : s.Auditor.FirstName + " " + s.Auditor.LastName));
            // IncludeBase brings in the AuditDto rules, both names included; the question
            // responses are left unmapped here.
            CreateMap<Audit, AuditReportDetailsDto>()
                .IncludeBase<Audit, AuditDto>()
                .ForMember(d => d.AuditQuestionResponses, o => o.Ignore());
            // A log row keeps its own key instead of the audit's; the audit's Id is written to
            // AuditId.
            CreateMap<Audit, AuditResponseLog>()
                .ForMember(d => d.Id, o => o.Ignore())
                .ForMember(d => d.AuditId, o => o.MapFrom(s => s.Id));
            // The same for a single response: its Id is not copied, and other members match by
            // name.
            CreateMap<AuditResponse, AuditResponseLog>()
                .ForMember(d => d.Id, o => o.Ignore());
            CreateMap<AddAuditResponseCommand, AuditResponse>();
            CreateMap<UpdateAuditResponseCommand, AuditResponse>();
            CreateMap<AuditResponse, AuditResponseDto>();
            CreateMap<AddAuditReviewerCommand, AuditReviewer>();
            CreateMap<AuditReviewer, AuditReviewerDto>()
                .ForMember(d => d.ReviewerName, o => o.MapFrom(s => s.Reviewer == null ? null : s.Reviewer.FirstName + " " + s.Reviewer.LastName))
                .ForMember(d => d.SubmitterName, o => o.MapFrom(s => s.Submitter == null ? null : s.Submitter.FirstName + " " + s.Submitter.LastName));
            CreateMap<AddAuditTemplateCommand, AuditTemplate>();
            CreateMap<UpdateAuditTemplateCommand, AuditTemplate>();
            // AuditId is not mapped from the template and stays at its default.
            CreateMap<AuditTemplate, AuditTemplateDto>()
                .ForMember(d => d.DepartmentName, o => o.MapFrom(s => s.Department == null ? null : s.Department.Name))
                .ForMember(d => d.AuditId, o => o.Ignore());
            CreateMap<AuditTemplateQuestion, AuditTemplateQuestionDto>();
            CreateMap<AuditTemplateQuestionOption, AuditTemplateQuestionOptionDto>();
            // A template's questions are saved anew each time, so they take new ids.
            CreateMap<AuditTemplateQuestionDto, AuditTemplateQuestion>()
                .ForMember(d => d.Id, o => o.Ignore())
                .ForMember(d => d.AuditTemplateId, o => o.Ignore());
            // Options, like their questions, take new ids when saved.
            CreateMap<AuditTemplateQuestionOptionDto, AuditTemplateQuestionOption>()
                .ForMember(d => d.Id, o => o.Ignore());
            CreateMap<SaveAuditResponseAttachmentCommand, AuditResponseAttachment>();
            CreateMap<AuditResponseAttachment, AuditResponseAttachmentDto>();
            CreateMap<AuditResponseAttachmentChunk, AuditResponseAttachmentChunkDto>();
        }
    }
}
