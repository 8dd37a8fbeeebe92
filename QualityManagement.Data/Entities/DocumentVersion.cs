namespace QualityManagement.Data
{
    /// <summary>
    /// One version of a document's file; the current one has IsCurrentVersion. A file stored in
    /// chunks (IsChunk) has its parts in DocumentChunk rows.
    /// </summary>
    public class DocumentVersion
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public string Url { get; set; }
        public string Extension { get; set; }
        public byte[]? Key { get; set; }
        public byte[]? IV { get; set; }
        public bool IsCurrentVersion { get; set; }
        public int VersionNumber { get; set; }
        public bool IsChunk { get; set; }
        public bool IsAllChunkUploaded { get; set; }
        public Guid? SignById { get; set; }
        public DateTime? SignDate { get; set; }
        public string? Comment { get; set; }
        public Guid CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
    }

    /// <summary>A stored part of a document version's file, joined in ChunkIndex order.</summary>
    public class DocumentChunk
    {
        public Guid Id { get; set; }
        public Guid DocumentVersionId { get; set; }
        public int ChunkIndex { get; set; }
        public string Url { get; set; }
    }

    /// <summary>The text of a document version for the search; Content stays null until it is read.</summary>
    public class DocumentIndex
    {
        public Guid Id { get; set; }
        public Guid DocumentVersionId { get; set; }
        public string? Content { get; set; }
    }

    /// <summary>A user's comment on a document.</summary>
    public class DocumentComment
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public string Comment { get; set; }
        public Guid CreatedBy { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.ForeignKey(nameof(CreatedBy))]
        public User CreatedByUser { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    /// <summary>A kind of meta data that documents may carry (a text or a date).</summary>
    public class DocumentMetaTag
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public MetaTagType Type { get; set; }
        public bool IsEditable { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public enum MetaTagType
    {
        Text = 0,
        Date = 1
    }
}
