/*
 * Holds one log entry: when it was logged, its level, and optional message, source and exception
 * text.
 */
namespace QualityManagement.Data.Entities
{
    public class NLog
    {
        public Guid Id { get; set; }
        public DateTime Logged { get; set; }
        public string Level { get; set; }
        public string? Message { get; set; }
        public string? Source { get; set; }
        public string? Exception { get; set; }
    }
}
