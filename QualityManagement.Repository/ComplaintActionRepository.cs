/*
 * Gives data access to ComplaintAction entities through the QMSDbContext unit of work, adding
 * nothing beyond the generic repository.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class ComplaintActionRepository : GenericRepository<ComplaintAction, QMSDbContext>, IComplaintActionRepository
{
    public ComplaintActionRepository(IUnitOfWork<QMSDbContext> _uow) : base(_uow)
    {
    }
}
