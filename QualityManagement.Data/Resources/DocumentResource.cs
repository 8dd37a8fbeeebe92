namespace QualityManagement.Data.Resources
{
    /// <summary>Which page of documents (or of their audit trail) to read, filtered and sorted.</summary>
    public class DocumentResource
    {
        public int Skip { get; set; }
        public int PageSize { get; set; } = 10;
        public string Name { get; set; }
        public Guid? Id { get; set; }
        public Guid? CategoryId { get; set; }
        public string MetaTags { get; set; }
        public DateTime? CreateDate { get; set; }
        public Guid? CreatedBy { get; set; }
        public string Operation { get; set; }
    }
}
