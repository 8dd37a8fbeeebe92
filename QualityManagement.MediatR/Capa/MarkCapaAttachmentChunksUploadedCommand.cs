/*
 * MediatR request pairing a CAPA attachment id with a boolean status; the reply wraps a
 * CapaAttachmentChunkStatus.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR.capa
{
    public class MarkCapaAttachmentChunksUploadedCommand : IRequest<ServiceResponse<CapaAttachmentChunkStatus>>
    {
        public bool Status { get; set; }
        public Guid CapaAttachmentId { get; set; }
    }
}
