/*
 * An attached file is a RiskAttachment row plus RiskAttachmentChunk rows naming it by
 * RiskAttachmentId; ChunkIndex orders the pieces, each with its own Url and Extension.
 */
namespace QualityManagement.Data.Entities
{
    /// <summary>
    /// A file attached to a risk, stored in chunks.
    /// </summary>
    public class RiskAttachment
    {
        public Guid Id { get; set; }
        public Guid? StorageSettingId { get; set; }
        public byte[]? Key { get; set; }
        public byte[]? IV { get; set; }
    }

    public class RiskAttachmentChunk
    {
        public Guid Id { get; set; }
        public Guid RiskAttachmentId { get; set; }
        public int ChunkIndex { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
    }
}
