/*
 * Builds a paged, sorted and filtered query over risk log entries. Each row comes with its
 * assignee, creating user and category. GetRiskLog starts from the generic repository's
 * eager-loading query, sorts it through the DTO-to-entity property mapping and narrows it with
 * each filter the resource supplies. RiskLogList then counts the result and returns one page.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Entities.RiskManagment;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using System.Linq.Expressions;

namespace QualityManagement.Repository.RiskManagment
{
    public class RiskLogRepository : GenericRepository<RiskLog, QMSDbContext>, IRiskLogRepository
    {
        #region Variable Declaration
        private readonly IPropertyMappingService _propertyMappingService;
        #endregion

        #region Constructor
        public RiskLogRepository(IUnitOfWork<QMSDbContext> _uow,
            IPropertyMappingService _propertyMappingService) : base(_uow)
        {
            this._propertyMappingService = _propertyMappingService;
        }
        #endregion

        #region Get

        /// <summary>
        /// Supplied filters combine with AND, and a null or blank criterion leaves that column
        /// unrestricted. Title and Description match by substring, while RiskLevel and the id,
        /// score and status fields must match exactly.
        /// </summary>
        public async Task<RiskLogList> GetRiskLog(RiskLogResource riskLogResource)
        {
            var collection = AllIncluding(x => x.AssignedTo, x => x.CreatedByUser, x => x.RiskCategory);

            // OrderBy names are turned into entity properties by the mapping registered for
            // RiskLogDto to RiskLog. The query is composed lazily, so the filters added after this
            // still go into the same database query.
            collection = collection.ApplySort(riskLogResource.OrderBy,
                _propertyMappingService.GetPropertyMapping<RiskLogDto, RiskLog>());

            if (!string.IsNullOrWhiteSpace(riskLogResource.Title))
                collection = collection.Where(c => c.Title.Contains(riskLogResource.Title));

            if (!string.IsNullOrWhiteSpace(riskLogResource.Description))
                collection = collection.Where(c => c.Description.Contains(riskLogResource.Description));

            if (riskLogResource.RiskCategoryId != null)
                collection = collection.Where(c => c.RiskCategoryId == riskLogResource.RiskCategoryId);

            if (riskLogResource.AssignedToId != null)
                collection = collection.Where(c => c.AssignedToId == riskLogResource.AssignedToId);

            if (riskLogResource.CreatedBy != null)
                collection = collection.Where(c => c.CreatedBy == riskLogResource.CreatedBy);

            if (riskLogResource.RiskScore != null)
                collection = collection.Where(c => c.RiskScore == riskLogResource.RiskScore);

            if (!string.IsNullOrWhiteSpace(riskLogResource.RiskLevel))
                collection = collection.Where(c => c.RiskLevel == riskLogResource.RiskLevel);

            if (riskLogResource.Status != null)
                collection = collection.Where(c => c.Status == riskLogResource.Status);

            if (riskLogResource.LogStatus != null)
                collection = collection.Where(c => c.LogStatus == riskLogResource.LogStatus);

            // The range applies only when both ends are given, and a lone from or to date is
            // ignored. Each end is widened to its whole day, so a to date of 14:30 becomes
            // 23:59:59 that day and still includes entries created that afternoon.
            if (riskLogResource.CreatedFromDate != null && riskLogResource.CreatedToDate != null)
            {
                var dt1 = riskLogResource.CreatedFromDate.Value;
                var dt2 = riskLogResource.CreatedToDate.Value;
                DateTime minDate = new DateTime(dt1.Year, dt1.Month, dt1.Day, 0, 0, 0);
                DateTime maxDate = new DateTime(dt2.Year, dt2.Month, dt2.Day, 23, 59, 59);
                collection = collection.Where(c => c.CreatedDate >= minDate && c.CreatedDate <= maxDate);
            }

            // RiskLogList counts the filtered rows and returns only the page set by the resource's
            // Skip and PageSize.
            return await new RiskLogList().
               Create(collection, riskLogResource.Skip, riskLogResource.PageSize);
        }

        #endregion
    }
}
