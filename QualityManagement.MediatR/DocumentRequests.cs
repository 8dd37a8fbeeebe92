using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Adds a document whose file is then uploaded in chunks: the meta data and the user and role
    /// permissions come as JSON lists; IsAssignToMe shares it with the caller.
    /// </summary>
    public class AddDocumentChunkCommand : IRequest<ServiceResponse<DocumentDto>>
    {
        public string Name { get; set; }
        public Guid CategoryId { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
        public Guid? StorageSettingId { get; set; }
        public string DocumentMetaDataString { get; set; }
        public string DocumentUserPermissionString { get; set; }
        public string DocumentRolePermissionString { get; set; }
        public bool IsAssignToMe { get; set; }
        public int? RetentionPeriodInDays { get; set; }
        public Data.Entities.RETENTION_ACTION_ENUM? OnExpiryAction { get; set; }
    }

    /// <summary>As AddDocumentChunkCommand, but a name that the folder holds already gets a number instead of a refusal.</summary>
    public class AddDocumentChunkWindowSharedCommand : AddDocumentChunkCommand, IRequest<ServiceResponse<DocumentDto>>
    {
    }

    public class CheckDocumentLinkPasswordCommand : IRequest<bool>
    {
        /// <summary>Id of the shareable link.</summary>
        public Guid Id { get; set; }
        public string Password { get; set; }
    }

    public class DownloadSharedDocumentCommand : IRequest<ServiceResponse<DocumentDownload>>
    {
        /// <summary>LinkCode of the shareable link.</summary>
        public string Code { get; set; }
        public string Password { get; set; }
    }

    public class GetDocumentMetaTagCommand : IRequest<ServiceResponse<DocumentMetaTagDto>>
    {
        public Guid Id { get; set; }
    }

    public class UpdateDocumentMetaTagCommand : IRequest<ServiceResponse<DocumentMetaTagDto>>
    {
        public Guid Id { get; set; }
        public Data.MetaTagType Type { get; set; }
        public string Name { get; set; }
        public bool IsEditable { get; set; } = true;
    }

    /// <summary>Archives a document; IsRetention when its retention date sends it.</summary>
    public class ArchiveDocumentCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid DocumentId { get; set; }
        public bool IsRetention { get; set; }
    }
}
