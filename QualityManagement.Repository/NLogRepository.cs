/*
 * Implements the NLog repository. Its one added query pages log entries by passing an ordered
 * query to NLogList.Create.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class NLogRepository : GenericRepository<NLog, QMSDbContext>,
    INLogRepository
{
    public NLogRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }

    /// <summary>One page of the log entries, the newest first.</summary>
    public async Task<NLogList> GetNLogsAsync(NLogResource nLogResource)
    {
        // Ordering is applied here, before Create applies Skip and Take, so pages follow Logged
        // descending. The empty NLogList exists only so its Create method can be called.
        return await new NLogList().Create(All.OrderByDescending(c => c.Logged), nLogResource.Skip, nLogResource.PageSize);
    }
}
