/*
 * Repository contract for ComplaintLog entities, adding one query that pages logs by a
 * ComplaintLogResource.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;

namespace QualityManagement.Repository
{
    public interface IComplaintLogRepository : IGenericRepository<ComplaintLog>
    {
        Task<ComplaintLogList> GetComplaintLog(ComplaintLogResource complaintLogResource);
    }
}
