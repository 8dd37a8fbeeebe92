/*
 * Declares the audit repository contract: generic access to Audit entities, plus generating an
 * audit number and returning paged, filtered audit lists for general listing and for review.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public interface IAuditRepository : IGenericRepository<Audit>
    {
        Task<string> GenerateAuditNumberAsync();
        Task<AuditList> GetAudits(AuditResource auditResource);
        Task<AuditList> GetAuditForReview(AuditResource auditResource);
    }
}
