/*
 * Gives data access to CapaReview entities through the QMSDbContext unit of work, using only the
 * generic repository's members.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class CapaReviewRepository : GenericRepository<CapaReview, QMSDbContext>,
    ICapaReviewRepository
{
    public CapaReviewRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
