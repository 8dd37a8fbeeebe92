namespace QualityManagement.Data.Dto
{
    /// <summary>The query of an office viewer's anonymous download: the document token it was given.</summary>
    public class OfficeViewerRequest
    {
        public Guid Token { get; set; }
    }
}
