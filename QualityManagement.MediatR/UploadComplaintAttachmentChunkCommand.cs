/*
 * One chunk of a complaint attachment upload: the chunk's bytes as a form file, its position, its
 * size and extension, and the attachment it belongs to.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
namespace QualityManagement.MediatR
{
    public class UploadComplaintAttachmentChunkCommand : IRequest<ServiceResponse<ComplaintAttachmentChunkDto>>
    {
        public IFormFile File { get; set; } = default!;
        public int ChunkIndex { get; set; }
        public long Size { get; set; }
        public string Extension { get; set; } = default!;
        public Guid ComplaintAttachmentId { get; set; }
    }
}
