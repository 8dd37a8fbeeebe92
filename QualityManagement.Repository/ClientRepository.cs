/*
 * Gives data access to Client entities through the QMSDbContext unit of work, using only the
 * generic repository's members.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class ClientRepository : GenericRepository<Client, QMSDbContext>,
    IClientRepository
{
    public ClientRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
