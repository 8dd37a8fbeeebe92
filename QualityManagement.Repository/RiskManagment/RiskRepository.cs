/*
 * Serves paged, sorted and filtered lists of risks as DTOs. RiskRepository.GetRisk builds a query
 * over Risk entities with their assignee, creating user and category included. It applies sorting
 * and the optional filters, then passes the query to RiskList. RiskList.Create runs two database
 * queries on it, one counting all matching rows and one projecting the requested page into RiskDto
 * objects, and returns the page with its paging figures.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Entities.RiskManagment;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using System.Data;
using System.Linq.Expressions;

namespace QualityManagement.Repository.RiskManagment
{
    /// <summary>
    /// A page of risk DTOs that also carries paging figures. GetRisk uses a parameterless instance
    /// just to call Create, which returns a separate, populated list.
    /// </summary>
    public class RiskList : List<RiskDto>
    {
        #region Properties.
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }

        #endregion



        #region Constructor.
        public RiskList()
        { }

        public RiskList(List<RiskDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            // Rounds up so that a partial last page counts: 45 rows with a page size of 10 gives
            // 4.5, so TotalPages is 5.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);

            this.AddRange(items);
        }

        #endregion

        #region Create.

        /// <summary>
        /// The count is taken on the unpaged query, so TotalCount and TotalPages reflect every
        /// matching row, not just this page.
        /// </summary>
        public async Task<RiskList> Create(IQueryable<Risk> source, int skip, int pageSize)
        {
            var count = await GetCount(source);

            var items = await GetDtos(source, skip, pageSize);

            return new RiskList(items, count, skip, pageSize);

        }

        #endregion



        #region GetCount for Paging

        public async Task<int> GetCount(IQueryable<Risk> source)
        {
            int count = await source.AsNoTracking().CountAsync();

            return count;
        }

        #endregion




        #region GetResources

        /// <summary>
        /// Skip is a row offset, not a page number: with pageSize 10, skip 20 returns rows 21 to 30
        /// of the sorted, filtered query.
        /// </summary>
        public async Task<List<RiskDto>> GetDtos(IQueryable<Risk> source, int skip, int pageSize)
        {
            try
            {
                // Only the listed columns are selected, so the included navigations supply just
                // the names. A missing category, assignee or creator gives an empty string rather
                // than a null name.
                var Dtos = await source
                       .Skip(skip)
                       .Take(pageSize)
                       .AsNoTracking()
                       .Select(c => new RiskDto()
                       {
                           Id = c.Id,
                           Title = c.Title,
                           Description = c.Description,
                           Status = c.Status,
                           Severity = c.Severity,
                           Likelihood = c.Likelihood,
                           RiskCategoryId = c.RiskCategoryId,
                           RiskScore = c.RiskScore,
                           RiskLevel = c.RiskLevel,
                           AssignedToId = c.AssignedToId,
                           CreatedBy = c.CreatedBy,
                           CreatedDate = c.CreatedDate,
                           RiskCategoryName = c.RiskCategory != null ? c.RiskCategory.Name : "",
                           AssignedToName = c.AssignedTo != null ? string.Format("{0} {1}", c.AssignedTo.FirstName, c.AssignedTo.LastName) : "",
                           CreatedByName = c.CreatedUser != null ? string.Format("{0} {1}", c.CreatedUser.FirstName, c.CreatedUser.LastName) : "",
                       }).ToListAsync();
                return Dtos;
            }
            catch (Exception ex)
            {
                // Any failure of the page query surfaces as a DataException, with the original
                // exception kept as its inner exception.
                throw new DataException("Error while getting Risk", ex);
            }
        }
        #endregion
    }

    public class RiskRepository : GenericRepository<Risk, QMSDbContext>, IRiskRepository
    {
        #region Variable Declaration
        private readonly IPropertyMappingService _propertyMappingService;
        #endregion

        #region Constructor
        public RiskRepository(IUnitOfWork<QMSDbContext> _uow,
            IPropertyMappingService _propertyMappingService) : base(_uow)
        {
            this._propertyMappingService = _propertyMappingService;
        }
        #endregion

        #region Get

        /// <summary>
        /// Filters combine with AND and are skipped when their criterion is null or blank. Title
        /// and Description match by substring, and the rest match by equality.
        /// </summary>
        public async Task<RiskList> GetRisk(RiskResource riskResource)
        {
            var collection = AllIncluding(x => x.AssignedTo, x => x.CreatedUser, x => x.RiskCategory);

            // OrderBy names map to entity properties through the RiskDto-to-Risk mapping, and the
            // filters added afterwards become part of the same database query.
            collection = collection.ApplySort(riskResource.OrderBy,
                _propertyMappingService.GetPropertyMapping<RiskDto, Risk>());

            if (!string.IsNullOrWhiteSpace(riskResource.Title))
                collection = collection.Where(c => c.Title.Contains(riskResource.Title));

            if (!string.IsNullOrWhiteSpace(riskResource.Description))
                collection = collection.Where(c => c.Description.Contains(riskResource.Description));

            if (riskResource.RiskCategoryId != null)
                collection = collection.Where(c => c.RiskCategoryId == riskResource.RiskCategoryId);

            if (riskResource.AssignedToId != null)
                collection = collection.Where(c => c.AssignedToId == riskResource.AssignedToId);

            if (riskResource.CreatedBy != null)
                collection = collection.Where(c => c.CreatedBy == riskResource.CreatedBy);

            if (riskResource.RiskScore != null)
                collection = collection.Where(c => c.RiskScore == riskResource.RiskScore);

            if (!string.IsNullOrWhiteSpace(riskResource.RiskLevel))
                collection = collection.Where(c => c.RiskLevel == riskResource.RiskLevel);

            if (riskResource.Status != null)
                collection = collection.Where(c => c.Status == riskResource.Status);

            // Used only when both ends are given. ToLocalTime treats an Unspecified value as UTC
            // and leaves a Local value unchanged, so the calendar day taken below depends on the
            // incoming Kind and the server's time zone.
            if (riskResource.CreatedFromDate != null && riskResource.CreatedToDate != null)
            {
                // First convert the dates to local time
                var dt1 = riskResource.CreatedFromDate.Value.ToLocalTime();
                var dt2 = riskResource.CreatedToDate.Value.ToLocalTime();

                // Now create new DateTime instances with the same date but different time values
                DateTime minDate = new DateTime(dt1.Year, dt1.Month, dt1.Day, 0, 0, 0);
                // The bounds run from 00:00:00 on the first local day to 23:59:59 on the last and
                // are compared directly against the stored CreatedDate.
                DateTime maxDate = new DateTime(dt2.Year, dt2.Month, dt2.Day, 23, 59, 59);

                // Apply the filter on the Risk collection based on the local time
                collection = collection.Where(c => c.CreatedDate >= minDate && c.CreatedDate <= maxDate);
            }


            // A Skip past the end yields an empty page that still carries the full TotalCount.
            return await new RiskList().
                   Create(collection, riskResource.Skip, riskResource.PageSize);
        }

        #endregion
    }
}
