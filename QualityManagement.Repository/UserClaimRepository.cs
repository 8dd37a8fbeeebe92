/*
 * Gives UserClaim rows of QMSDbContext the generic repository's operations; it adds no members of
 * its own.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class UserClaimRepository : GenericRepository<UserClaim, QMSDbContext>,
    IUserClaimRepository
{
    public UserClaimRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
