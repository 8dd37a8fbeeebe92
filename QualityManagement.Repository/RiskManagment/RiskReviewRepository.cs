/*
 * Binds the RiskMatrixLevel and RiskReview entities to QMSDbContext through the generic
 * repository. Neither class adds members, so every query and write comes from GenericRepository
 * over the injected unit of work.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository.RiskManagment
{
    public class RiskMatrixLevelRepository : GenericRepository<RiskMatrixLevel, QMSDbContext>, IRiskMatrixLevelRepository
    {
        #region Constructor
        public RiskMatrixLevelRepository(IUnitOfWork<QMSDbContext> _uow) : base(_uow)
        {
        }
        #endregion
    }


    public class RiskReviewRepository : GenericRepository<RiskReview, QMSDbContext>, IRiskReviewRepository
    {
        #region Constructor
        public RiskReviewRepository(IUnitOfWork<QMSDbContext> _uow)
            : base(_uow)
        {
        }
        #endregion
    }
}
