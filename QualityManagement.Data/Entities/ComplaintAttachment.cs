/*
 * Describes a complaint attachment and its stored pieces. The attachment row carries the file
 * details, the storage setting and the key material, and each chunk row holds one piece, linked to
 * it by ComplaintAttachmentId.
 */
namespace QualityManagement.Data.Entities
{
    /// <summary>
    /// A file attached to a complaint, uploaded in TotalChunk chunks.
    /// </summary>
    public class ComplaintAttachment
    {
        public Guid Id { get; set; }
        public Guid ComplaintId { get; set; }
        public string? FileName { get; set; }
        public long FileSize { get; set; }
        public string? Extension { get; set; }
        public string? Description { get; set; }
        public int TotalChunk { get; set; }
        /// <summary>
        /// Tells whether all TotalChunk pieces of the file have been stored.
        /// </summary>
        public bool IsAllChunkUploaded { get; set; }
        public Guid? StorageSettingId { get; set; }
        public byte[]? Key { get; set; }
        public byte[]? IV { get; set; }
        public Guid UploadedById { get; set; }
        public DateTime UploadedDate { get; set; }
    }

    public class ComplaintAttachmentChunk
    {
        public Guid Id { get; set; }
        public Guid ComplaintAttachmentId { get; set; }
        /// <summary>
        /// Position of this piece among the attachment's TotalChunk pieces.
        /// </summary>
        public int ChunkIndex { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
        public long Size { get; set; }
    }
}
