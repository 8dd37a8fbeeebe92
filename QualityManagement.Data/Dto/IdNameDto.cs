namespace QualityManagement.Data.Dto
{
    /// <summary>An item of a drop-down list.</summary>
    public class IdNameDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
