using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class StorageSettingRepository : GenericRepository<StorageSetting, QMSDbContext>, IStorageSettingRepository
    {
        public StorageSettingRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        /// <summary>
        /// The storage setting of that id; the local storage setting when the id is empty or does
        /// not resolve.
        /// </summary>
        public async Task<StorageSetting> GetStorageSettingByIdOrLocal(Guid? id)
        {
            var storageSetting = id.HasValue ? await All.FirstOrDefaultAsync(c => c.Id == id.Value) : null;
            return storageSetting ?? await All.FirstOrDefaultAsync(c => c.StorageType == StorageType.LocalStorage);
        }
    }
}
