using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using MediatR;
using System;

namespace QualityManagement.MediatR;
public class DownloadAuditAttachmentCommand : IRequest<ServiceResponse<AuditAttachmentDownload>>
{
    public Guid AuditResponseAttachmentId { get; set; }
    public int ChunkIndex { get; set; }
}
