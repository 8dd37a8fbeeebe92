/*
 * Declares the StorageSetting repository contract, adding one lookup whose id parameter is
 * optional and defaults to null.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;

namespace QualityManagement.Repository
{
    public interface IStorageSettingRepository : IGenericRepository<StorageSetting>
    {
        Task<StorageSetting> GetStorageSettingByIdOrLocal(Guid? id = null);
    }
}
