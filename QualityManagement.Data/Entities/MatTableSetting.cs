namespace QualityManagement.Data.Entities
{
    /// <summary>A user's column settings (as JSON) for the table of one screen.</summary>
    public class MatTableSetting
    {
        public Guid Id { get; set; }
        public Guid UserId { get; set; }
        public string ScreenName { get; set; }
        public string Settings { get; set; }
    }
}
