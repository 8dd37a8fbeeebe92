using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;

namespace QualityManagement.Repository
{
    public interface IUserRepository : IGenericRepository<User>
    {
        Task<List<User>> GetUsersByIds(List<Guid> ids);
    }
}
