using QualityManagement.Data.Entities;

namespace QualityManagement.Data.Dto
{
    public class AuditDto
    {
        public Guid Id { get; set; }
        public string AuditNumber { get; set; }
        public string? Title { get; set; }
        public Guid AuditTemplateId { get; set; }
        public string? AuditTemplateName { get; set; }
        public Guid AuditorId { get; set; }
        public string? AuditorName { get; set; }
        public AUDIT_STATUS Status { get; set; }
        public decimal TotalScore { get; set; }
        public decimal EffectiveScore { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
