/*
 * Declares the Role repository contract, adding a lookup of the role for a UserType, which may
 * return null.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;

namespace QualityManagement.Repository
{
    public interface IRoleRepository : IGenericRepository<Role>
    {
        Task<Role?> GetRoleByUserType(UserType userType);
    }
}
