/*
 * Declares the repositories of the CAPA area: requests, request logs, actions, reviews, root
 * causes, root-cause methodologies, attachments and attachment chunks, each over the generic
 * contract. Requests add a paged, filtered query and the generation of a CAPA number returned as a
 * string. Request logs add a paged query of their own.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;

namespace QualityManagement.Repository
{
    public interface ICapaRequestRepository : IGenericRepository<CapaRequest>
    {
        Task<CapaRequestList> GetCapaRequest(CapaRequestResource capaRequestResource);
        Task<string> GenerateCapaNumberAsync();
    }

    public interface ICapaRequestLogRepository : IGenericRepository<CapaRequestLog>
    {
        Task<CapaRequestLogList> GetCapaRequestLog(CapaRequestLogResource capaRequestLogResource);
    }

    public interface ICapaActionRepository : IGenericRepository<CapaAction>
    {
    }

    public interface ICapaReviewRepository : IGenericRepository<CapaReview>
    {
    }

    public interface ICapaRootCauseRepository : IGenericRepository<CapaRootCause>
    {
    }

    public interface ICapaRootCauseMethodologyRepository : IGenericRepository<CapaRootCauseMethodology>
    {
    }

    public interface ICapaAttachmentRepository : IGenericRepository<CapaAttachment>
    {
    }

    public interface ICapaAttachmentChunkRepository : IGenericRepository<CapaAttachmentChunk>
    {
    }
}
