namespace QualityManagement.Data
{
    /// <summary>A file of a course session, stored whole (Url) or in chunks; Key and IV encrypt it.</summary>
    public class CourseSessionMedia
    {
        public Guid Id { get; set; }
        public Guid CourseSessionId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
        public string? MediaType { get; set; }
        public bool IsChunk { get; set; }
        public bool IsAllChunkUploaded { get; set; }
        public Guid? StorageSettingId { get; set; }
        public byte[]? Key { get; set; }
        public byte[]? IV { get; set; }
    }

    public class CourseSessionMediaChunk
    {
        public Guid Id { get; set; }
        public Guid CourseSessionMediaId { get; set; }
        public int ChunkIndex { get; set; }
        public int TotalChunk { get; set; }
        public long Size { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
    }

    /// <summary>A download token issued for a course session media.</summary>
    public class CourseSessionMediaToken
    {
        public Guid Id { get; set; }
        public Guid CourseSessionMediaId { get; set; }
        public Guid Token { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
