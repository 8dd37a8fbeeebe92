/*
 * Repository contract for Data.Action entities, offering only the generic members.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;

namespace QualityManagement.Repository
{
    public interface IActionRepository : IGenericRepository<Data.Action>
    {
    }
}
