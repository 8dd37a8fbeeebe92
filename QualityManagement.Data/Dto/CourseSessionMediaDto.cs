/*
 * Carries a session's media, the chunks the media is stored in, and whether all of them are
 * uploaded.
 */
namespace QualityManagement.Data.Dto
{
    public class CourseSessionMediaDto
    {
        public Guid Id { get; set; }
        public Guid CourseSessionId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
        public string? MediaType { get; set; }
        /// <summary>
        /// IsChunk tells whether the media is stored as chunk rows.
        /// </summary>
        public bool IsChunk { get; set; }
    }

    public class CourseSessionMediaChunkDto
    {
        public Guid Id { get; set; }
        public Guid CourseSessionMediaId { get; set; }
        public int ChunkIndex { get; set; }
        /// <summary>
        /// Each chunk row repeats the media's TotalChunk beside its own ChunkIndex.
        /// </summary>
        public int TotalChunk { get; set; }
    }

    /// <summary>Whether all the chunks of a media have been uploaded.</summary>
    public class SessionMediaChunkStatus
    {
        public Guid CourseSessionMediaId { get; set; }
        public bool Status { get; set; }
    }
}
