/*
 * Gives data access to ComplaintComment entities through the QMSDbContext unit of work, adding
 * nothing beyond the generic repository.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class ComplaintCommentRepository : GenericRepository<ComplaintComment, QMSDbContext>,
    IComplaintCommentRepository
{
    public ComplaintCommentRepository(IUnitOfWork<QMSDbContext> _uow) : base(_uow)
    {
    }
}
