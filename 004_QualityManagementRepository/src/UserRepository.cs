using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class UserRepository : GenericRepository<User, QMSDbContext>,
    IUserRepository
{
    public UserRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }

    public async Task<List<User>> GetUsersByIds(List<Guid> ids)
    {
        return await All.Where(c => ids.Contains(c.Id)).ToListAsync();
    }
}
