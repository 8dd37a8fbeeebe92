/*
 * Carries a complaint's attachment, its chunks and an upload status. A file is stored as
 * TotalChunk pieces, each a chunk row with its own index and size, and downloads come back one
 * chunk at a time.
 */
namespace QualityManagement.Data.Dto
{
    public class ComplaintAttachmentDto
    {
        public Guid Id { get; set; }
        public Guid ComplaintId { get; set; }
        public string? FileName { get; set; }
        public long FileSize { get; set; }
        public string? Extension { get; set; }
        public string? Description { get; set; }
        public int TotalChunk { get; set; }
        /// <summary>
        /// IsAllChunkUploaded tells whether every one of the TotalChunk pieces is stored.
        /// </summary>
        public bool IsAllChunkUploaded { get; set; }
        public Guid UploadedById { get; set; }
        public DateTime UploadedDate { get; set; }
    }

    public class ComplaintAttachmentChunkDto
    {
        public Guid Id { get; set; }
        public Guid ComplaintAttachmentId { get; set; }
        /// <summary>
        /// ChunkIndex is this piece's position among the attachment's pieces.
        /// </summary>
        public int ChunkIndex { get; set; }
        public string Extension { get; set; }
        public long Size { get; set; }
    }

    /// <summary>Whether every chunk of a complaint attachment came in.</summary>
    public class ComplaintAttachmentChunkStatus
    {
        public Guid ComplaintAttachmentId { get; set; }
        public bool Status { get; set; }
    }

    /// <summary>One downloaded chunk of a complaint attachment.</summary>
    public class ComplaintAttachmentDownload : DocumentChunkDownload
    {
    }
}
