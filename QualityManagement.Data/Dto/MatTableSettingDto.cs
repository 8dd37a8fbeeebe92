/*
 * A screen's saved table settings, held whole in one Settings string.
 */
namespace QualityManagement.Data.Dto
{
    public class MatTableSettingDto
    {
        public Guid Id { get; set; }
        public string ScreenName { get; set; }
        public string Settings { get; set; }
    }
}
