/*
 * Gives data access to ComplaintInvestigation entities through the QMSDbContext unit of work,
 * adding nothing beyond the generic repository.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class ComplaintInvestigationRepository : GenericRepository<ComplaintInvestigation, QMSDbContext>,
    IComplaintInvestigationRepository
{
    public ComplaintInvestigationRepository(IUnitOfWork<QMSDbContext> _uow) : base(_uow)
    {
    }
}
