/*
 * Implements the repository for non-conformance response attachments on the generic repository
 * over QMSDbContext. The constructor only passes the unit of work to the base, which supplies
 * every member.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class NonConformanceRespAttachmentRepository : GenericRepository<NonConformanceRespAttachment, QMSDbContext>, INonConformanceRespAttachmentRepository
    {
        public NonConformanceRespAttachmentRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
