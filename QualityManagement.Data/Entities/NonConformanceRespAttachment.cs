/*
 * Describes a file attached to a non-conformance response and its stored pieces. The file row
 * carries the storage setting and key material, and each chunk row holds one piece, linked to it
 * by NonConformanceRespAttachmentId.
 */
namespace QualityManagement.Data.Entities
{
    /// <summary>
    /// A file attached to a non-conformance response, uploaded in TotalChunk chunks.
    /// </summary>
    public class NonConformanceRespAttachment
    {
        public Guid Id { get; set; }
        public Guid NonConformanceResponseId { get; set; }
        public string FileName { get; set; }
        public string Extension { get; set; }
        public Guid? StorageSettingId { get; set; }
        public byte[]? Key { get; set; }
        public byte[]? IV { get; set; }
        public int TotalChunk { get; set; }
        public bool IsAllChunkUploaded { get; set; }
    }

    public class NonConformanceRespAttachmentChunk
    {
        public Guid Id { get; set; }
        public Guid NonConformanceRespAttachmentId { get; set; }
        /// <summary>
        /// Position of this piece among the attachment's TotalChunk pieces.
        /// </summary>
        public int ChunkIndex { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
        public long Size { get; set; }
    }
}
