namespace QualityManagement.Data.Resources
{
    /// <summary>Which page of the log entries to read.</summary>
    public class NLogResource
    {
        public int Skip { get; set; }
        public int PageSize { get; set; } = 10;
    }
}
