namespace QualityManagement.Data.Entities
{
    /// <summary>
    /// A download token issued for a document or an attachment (DocumentId is the id of either).
    /// </summary>
    public class DocumentToken
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        public Guid Token { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
