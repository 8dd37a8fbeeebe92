/*
 * Holds one downloaded payload: its bytes, content type and file name, plus an optional chunk
 * index and a document number.
 */
namespace QualityManagement.MediatR
{
    public class DocumentDownload
    {
        public byte[] Data { get; set; }
        public string ContentType { get; set; }
        public string FileName { get; set; }
        public int? ChunkIndex { get; set; }
        public string DocumentNumber { get; set; }
    }
}
