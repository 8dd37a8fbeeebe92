namespace QualityManagement.Data.Dto
{
    /// <summary>
    /// One downloaded chunk of a file: its bytes as Base64, content type, stored name and index.
    /// </summary>
    public class DocumentChunkDownload
    {
        public string Data { get; set; }
        public string ContentType { get; set; }
        public string FileName { get; set; }
        public int ChunkIndex { get; set; }
    }
}
