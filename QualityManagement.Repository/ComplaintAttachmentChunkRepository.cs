/*
 * Gives data access to ComplaintAttachmentChunk entities through the QMSDbContext unit of work,
 * adding nothing beyond the generic repository's members.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class ComplaintAttachmentChunkRepository : GenericRepository<ComplaintAttachmentChunk, QMSDbContext>,
    IComplaintAttachmentChunkRepository
{
    public ComplaintAttachmentChunkRepository(IUnitOfWork<QMSDbContext> _uow) : base(_uow)
    {
    }
}
