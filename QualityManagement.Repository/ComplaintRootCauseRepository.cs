/*
 * Repository for complaint root causes. It adds no members; all data access comes from
 * GenericRepository, which works through the QMSDbContext unit of work.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class ComplaintRootCauseRepository :
          GenericRepository<ComplaintRootCause, QMSDbContext>, IComplaintRootCauseRepository
    {
        public ComplaintRootCauseRepository(IUnitOfWork<QMSDbContext> _uow) :
            base(_uow)
        {

        }
    }
}
