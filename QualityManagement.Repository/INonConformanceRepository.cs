/*
 * Declares four repository contracts: non-conformances, their log rows, their responses and the
 * response types. The first two each add one paged, filtered query, and the last two keep to the
 * generic members.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;

namespace QualityManagement.Repository
{
    public interface INonConformanceRepository : IGenericRepository<NonConformance>
    {
        Task<NonConformanceList> GetNonConformances(NonConformanceResource nonConformanceResource);
    }

    public interface INonConformanceLogRepository : IGenericRepository<NonConformanceLog>
    {
        /// <summary>
        /// The result copies its paging figures from a PagedList page rather than computing them
        /// itself.
        /// </summary>
        Task<NonConformanceLogList> GetNonConformanceLogs(NonConformanceLogResource nonConformanceLogResource);
    }

    public interface INonConformanceResponseRepository : IGenericRepository<NonConformanceResponse>
    {
    }

    public interface INonConformanceResponseTypeRepository : IGenericRepository<NonConformanceResponseType>
    {
    }
}
