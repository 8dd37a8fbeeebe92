/*
 * Gives UserRole rows of QMSDbContext the generic repository's operations, with no members of its
 * own.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class UserRoleRepository : GenericRepository<UserRole, QMSDbContext>,
    IUserRoleRepository
{
    public UserRoleRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
