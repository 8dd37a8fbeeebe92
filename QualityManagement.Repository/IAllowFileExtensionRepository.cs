/*
 * Repository contract for AllowFileExtension entities, offering only the generic members.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;

namespace QualityManagement.Repository
{
    public interface IAllowFileExtensionRepository : IGenericRepository<AllowFileExtension>
    {
    }
}
