/*
 * Declares the risk management repository contracts, two of which add paged queries for risks and
 * risk logs, and implements the risk control repository. A second namespace block puts the risk
 * category contract and its implementation in QualityManagement.Repository rather than the
 * RiskManagment namespace, so callers import them from there.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;

namespace QualityManagement.Repository.RiskManagment
{
    public interface IRiskRepository : IGenericRepository<Risk>
    {
        /// <summary>
        /// Returns a RiskList page shaped by the RiskResource.
        /// </summary>
        Task<RiskList> GetRisk(RiskResource riskResource);
    }

    public interface IRiskLogRepository : IGenericRepository<RiskLog>
    {
        /// <summary>
        /// Returns a RiskLogList page, which counts the whole query and projects one slice of rows.
        /// </summary>
        Task<RiskLogList> GetRiskLog(RiskLogResource riskLogResource);
    }

    public interface IRiskControlRepository : IGenericRepository<RiskControl>
    {
    }

    public interface IRiskReviewRepository : IGenericRepository<RiskReview>
    {
    }

    public interface IRiskMatrixLevelRepository : IGenericRepository<RiskMatrixLevel>
    {
    }

    /// <summary>
    /// Adds nothing to the generic repository; the constructor only passes the unit of work to the
    /// base.
    /// </summary>
    public class RiskControlRepository : GenericRepository<RiskControl, QMSDbContext>, IRiskControlRepository
    {
        public RiskControlRepository(IUnitOfWork<QMSDbContext> _uow) : base(_uow)
        {
        }
    }
}

namespace QualityManagement.Repository
{
    public interface IRiskCategoryRepository : IGenericRepository<RiskCategory>
    {
    }

    /// <summary>
    /// Lives in the outer namespace, and like the risk control repository it only passes the unit
    /// of work to the base.
    /// </summary>
    public class RiskCategoryRepository : GenericRepository<RiskCategory, QMSDbContext>, IRiskCategoryRepository
    {
        public RiskCategoryRepository(IUnitOfWork<QMSDbContext> _uow) : base(_uow)
        {
        }
    }
}
