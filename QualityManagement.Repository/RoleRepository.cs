/*
 * Finds roles in QMSDbContext. It adds one lookup to the generic repository, which maps a UserType
 * to the role of the same name.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class RoleRepository : GenericRepository<Role, QMSDbContext>, IRoleRepository
    {
        public RoleRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        /// <summary>The role named after the kind of user.</summary>
        public async Task<Role?> GetRoleByUserType(UserType userType)
        {
            // The comparison is against NormalizedName, so the enum name is upper-cased with the
            // invariant culture; a member named Admin, say, would look up ADMIN. When no role
            // matches, the method returns null.
            var name = userType.ToString().ToUpperInvariant();
            return await All.FirstOrDefaultAsync(r => r.NormalizedName == name);
        }
    }
}
