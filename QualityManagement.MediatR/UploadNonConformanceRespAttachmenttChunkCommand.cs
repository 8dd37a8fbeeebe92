/*
 * Carries one uploaded piece of a non-conformance response attachment: the file part, its
 * ChunkIndex and Size, the Extension and the owning attachment's id.
 */
using Microsoft.AspNetCore.Http;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

public class UploadNonConformanceRespAttachmenttChunkCommand : IRequest<ServiceResponse<NonConformanceRespAttachmentChunkDto>>
{
    public IFormFile File { get; set; }
    public int ChunkIndex { get; set; }
    public long Size { get; set; }
    public string Extension { get; set; }
    public Guid NonConformanceRespAttachmentId { get; set; }
}
