/*
 * This request carries a Status flag for the chunks of the attachment named by
 * ComplaintAttachmentId. It is answered with a ComplaintAttachmentChunkStatus.
 */
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;

namespace QualityManagement.MediatR
{
    public class MarkComplaintAttachmentChunksUploadedCommand : IRequest<ServiceResponse<ComplaintAttachmentChunkStatus>>
    {
        public bool Status { get; set; }
        public Guid ComplaintAttachmentId { get; set; }
    }
}
