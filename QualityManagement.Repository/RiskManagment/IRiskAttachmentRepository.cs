/*
 * Declares two repository contracts, for risk attachments and for their chunks; neither adds
 * members to the generic repository.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data.Entities;

namespace QualityManagement.Repository.RiskManagment
{
    public interface IRiskAttachmentRepository : IGenericRepository<RiskAttachment>
    {
    }

    public interface IRiskAttachmentChunkRepository : IGenericRepository<RiskAttachmentChunk>
    {
    }
}
