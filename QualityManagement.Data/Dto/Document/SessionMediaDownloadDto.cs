namespace QualityManagement.Data.Dto.Document
{
    /// <summary>A whole file to download: its bytes, content type and name.</summary>
    public class SessionMediaDownloadDto
    {
        public byte[] Data { get; set; }
        public string ContentType { get; set; }
        public string FileName { get; set; }
    }
}
