/*
 * Maps a StorageType to the service that handles it. Only LocalStorage is mapped. Any other value
 * throws NotSupportedException, so callers get either a service or an exception, never null.
 */
using QualityManagement.Data;

namespace QualityManagement.Helper
{
    /// <summary>
    /// Hands out the storage service for a storage setting's kind.
    /// </summary>
    public class StorageServiceFactory
    {
        private readonly LocalStorageService _localStorageService;

        public StorageServiceFactory(LocalStorageService localStorageService)
        {
            _localStorageService = localStorageService;
        }

        public IStorageService GetStorageService(StorageType storageType) => storageType switch
        {
            StorageType.LocalStorage => _localStorageService,
            _ => throw new NotSupportedException($"Storage type {storageType} is not supported.")
        };
    }
}
