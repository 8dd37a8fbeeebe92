/*
 * AutoMapper profile for documents and their metadata, permissions, tags, comments, trails, links,
 * chunks and signatures, with a value resolver that supplies the caller's id. New documents get a
 * retention date from a day count. New comments and tags get creation times.
 */
using AutoMapper;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.MediatR;

namespace QualityManagement.API.Mapping
{
    public class DocumentProfile : Profile
    {
        public DocumentProfile()
        {
            // RetentionDate is today's UTC date plus RetentionPeriodInDays, so a count of 30 on
            // day D gives D+30; zero, a negative count or null gives no date. Include hands this
            // rule to the shared-window command's map below.
            CreateMap<AddDocumentChunkCommand, Document>()
                .ForMember(c => c.RetentionDate, o => o.MapFrom(c => c.RetentionPeriodInDays > 0
                    ? DateOnly.FromDateTime(DateTime.UtcNow.AddDays(c.RetentionPeriodInDays.Value)) : (DateOnly?)null))
                .Include<AddDocumentChunkWindowSharedCommand, Document>();
            CreateMap<AddDocumentChunkWindowSharedCommand, Document>();
            // DocumentMetaDatas isn't mapped from the entity and stays at its default.
            CreateMap<Document, DocumentDto>()
                .ForMember(c => c.DocumentMetaDatas, o => o.Ignore());
            CreateMap<DocumentMetaDataDto, DocumentMetaData>();
            CreateMap<DocumentUserPermissionDto, DocumentUserPermission>();
            CreateMap<DocumentRolePermissionDto, DocumentRolePermission>();
            CreateMap<DocumentRolePermission, DocumentRolePermissionDto>();
            CreateMap<DocumentMetaTag, DocumentMetaTagDto>();
            CreateMap<AddDocumentMetaTagCommand, DocumentMetaTag>()
                .ForMember(c => c.CreatedDate, o => o.MapFrom(c => DateTime.UtcNow));
            // When an update is mapped onto a loaded tag, the tag keeps its CreatedDate.
            CreateMap<UpdateDocumentMetaTagCommand, DocumentMetaTag>()
                .ForMember(c => c.CreatedDate, o => o.Ignore());
            CreateMap<AddDocumentCommentCommand, DocumentComment>()
                .ForMember(c => c.CreatedBy, o => o.MapFrom<CurrentUserIdResolver>())
                .ForMember(c => c.CreatedDate, o => o.MapFrom(c => DateTime.UtcNow));
            // The DTO's CreatedBy holds the author's full name rather than an id, or null when
            // CreatedByUser isn't loaded.
            CreateMap<DocumentComment, DocumentCommentDto>()
                .ForMember(c => c.CreatedBy, o => o.MapFrom(c => c.CreatedByUser == null ? null : c.CreatedByUser.FirstName + " " + c.CreatedByUser.LastName));
            CreateMap<DocumentAuditTrail, DocumentAuditTrailDto>();
            CreateMap<DocumentShareableLink, DocumentShareableLinkDto>();
            CreateMap<DocumentChunk, DocumentChunkDto>();
            CreateMap<DocumentSignature, DocumentSignatureDto>();
        }
    }

    /// <summary>The caller's id, for the CreatedBy of what a request adds.</summary>
    public class CurrentUserIdResolver : IValueResolver<object, object, Guid>
    {
        private readonly UserInfoToken _userInfoToken;

        public CurrentUserIdResolver(UserInfoToken userInfoToken)
        {
            _userInfoToken = userInfoToken;
        }

        /// <summary>
        /// Ignores the source and destination and returns the request's UserInfoToken Id. The
        /// middleware in Program sets that Id only when the token's Id claim parses as a Guid.
        /// </summary>
        public Guid Resolve(object source, object destination, Guid destMember, ResolutionContext context) => _userInfoToken.Id;
    }
}
