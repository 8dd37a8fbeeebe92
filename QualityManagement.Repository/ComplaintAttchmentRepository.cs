/*
 * Gives data access to ComplaintAttachment entities through the QMSDbContext unit of work, adding
 * nothing beyond the generic repository.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class ComplaintAttchmentRepository : GenericRepository<ComplaintAttachment, QMSDbContext>,
    IComplaintAttchmentRepository
{
    public ComplaintAttchmentRepository(IUnitOfWork<QMSDbContext> _uow) : base(_uow)
    {
    }
}
