namespace QualityManagement.Data.Dto
{
    /// <summary>A group of a chart and how many items it holds.</summary>
    public class NameCountDto
    {
        public string Name { get; set; }
        public int Count { get; set; }
    }
}
