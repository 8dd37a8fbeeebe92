/*
 * Returns one stored chunk of a complaint attachment as base64. It finds the attachment, then the
 * chunk with the requested index, then the storage setting the attachment was saved with. It asks
 * the storage service for that setting's StorageType to download the chunk's Url, using the
 * attachment's Key and IV. Success returns 200 with the data, MIME type and chunk index. Missing
 * records return 404, and a storage error message returns 500. There is no try/catch, so
 * exceptions reach the caller.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class DownloadComplaintAttachmentCommand : IRequest<ServiceResponse<ComplaintAttachmentDownload>>
    {
        public  Guid ComplaintAttachmentId { get; set; }
        /// <summary>
        /// This index is matched exactly against the stored ChunkIndex.
        /// </summary>
        public int ChunkIndex { get; set; }
    }

    public class DownloadComplaintAttachmentCommandHandler : IRequestHandler<DownloadComplaintAttachmentCommand, ServiceResponse<ComplaintAttachmentDownload>>
    {
        private IComplaintAttchmentRepository _complaintAttchmentRepository;
        private IComplaintAttachmentChunkRepository _complaintAttachmentChunkRepository;
        private IStorageSettingRepository _storageSettingRepository;
        StorageServiceFactory _storageServiceFactory;

        public DownloadComplaintAttachmentCommandHandler(IComplaintAttchmentRepository _complaintAttchmentRepository, IComplaintAttachmentChunkRepository _complaintAttachmentChunkRepository, IStorageSettingRepository _storageSettingRepository, StorageServiceFactory _storageServiceFactory)
        {
            this._complaintAttchmentRepository = _complaintAttchmentRepository;
            this._complaintAttachmentChunkRepository = _complaintAttachmentChunkRepository;
            this._storageSettingRepository = _storageSettingRepository;
            this._storageServiceFactory = _storageServiceFactory;
        }

        public async Task<ServiceResponse<ComplaintAttachmentDownload>> Handle(DownloadComplaintAttachmentCommand request, CancellationToken cancellationToken)
        {
            // The attachment is looked up synchronously, and only its StorageSettingId, Key and IV
            // are used afterwards.
            var complaintAttachment = _complaintAttchmentRepository.Find(request.ComplaintAttachmentId);
            if (complaintAttachment == null)
            {
                return ServiceResponse<ComplaintAttachmentDownload>.ReturnFailed(404, "Complaint Attachment is not found");
            }
            // Both the attachment id and the index must match. If several rows share an index,
            // FirstOrDefaultAsync without ordering returns any one of them.
            var complaintAttachmentChunk = await _complaintAttachmentChunkRepository.All.Where(c => c.ComplaintAttachmentId == request.ComplaintAttachmentId && c.ChunkIndex == request.ChunkIndex).FirstOrDefaultAsync();
            if (complaintAttachmentChunk == null)
            {
                return ServiceResponse<ComplaintAttachmentDownload>.ReturnFailed(404, "Complaint Attachment Chunk is not found");
            }
            // The attachment's own StorageSettingId is passed, so the chunk is read with the
            // setting that was in force when the attachment was created.
            var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(complaintAttachment.StorageSettingId);
            if (storageSetting == null)
            {
                return ServiceResponse<ComplaintAttachmentDownload>.ReturnFailed(404, "Storage setting not found");
            }
            // Key and IV are null when encryption was off at creation, and they are passed through
            // as they are.
            var fileResponse = await _storageServiceFactory.GetStorageService(storageSetting.StorageType).DownloadFileAsync(complaintAttachmentChunk.Url, storageSetting.JsonValue, complaintAttachment.Key, complaintAttachment.IV);
            // Success is decided only by an empty or whitespace ErrorMessage.
            if (string.IsNullOrWhiteSpace(fileResponse.ErrorMessage))
            {
                // The extension comes from the chunk row, not the attachment, and a leading dot is
                // added when missing: "pdf" becomes ".pdf", while ".pdf" stays unchanged.
                var extention = complaintAttachmentChunk.Extension;
                if (!extention.StartsWith("."))
                {
                    extention = "." + extention;
                }
                // The FileName in the response carries the chunk's Url, not the attachment's file
                // name.
                return ServiceResponse<ComplaintAttachmentDownload>.ReturnResultWith200(new ComplaintAttachmentDownload()
                {
                    Data = Convert.ToBase64String(fileResponse.FileBytes),

                    ContentType = FileHelper.GetMimeTypeByExtension(extention),
                    FileName = complaintAttachmentChunk.Url,
                    ChunkIndex = complaintAttachmentChunk.ChunkIndex
                });
            }
            // The storage service's error text is passed to the caller unchanged.
            return ServiceResponse<ComplaintAttachmentDownload>.ReturnFailed(500, fileResponse.ErrorMessage);
        }
    }
}
