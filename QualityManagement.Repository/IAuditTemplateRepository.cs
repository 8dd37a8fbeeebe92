/*
 * Declares the repositories of the audit area: templates and their questions, responses, response
 * logs, reviewers, response attachments and attachment chunks. Each extends the generic contract.
 * Only templates and response logs add a paged query, each taking a resource of filters and
 * returning its own list type.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;

namespace QualityManagement.Repository
{
    public interface IAuditTemplateRepository : IGenericRepository<AuditTemplate>
    {
        Task<AuditTemplateList> GetAuditTemplates(AuditTemplateResource auditTemplateResource);
    }

    public interface IAuditTemplateQuestionRepository : IGenericRepository<AuditTemplateQuestion>
    {
    }

    public interface IAuditResponseRepository : IGenericRepository<AuditResponse>
    {
    }

    public interface IAuditResponseLogRepository : IGenericRepository<AuditResponseLog>
    {
        Task<AuditResponseLogList> GetAuditResponseLogs(AuditResponseResource auditResponseResource);
    }

    public interface IAuditReviewerRepository : IGenericRepository<AuditReviewer>
    {
    }

    public interface IAuditResponseAttachmentRepository : IGenericRepository<AuditResponseAttachment>
    {
    }

    public interface IAuditResponseAttachmentChunkRepository : IGenericRepository<AuditResponseAttachmentChunk>
    {
    }
}
