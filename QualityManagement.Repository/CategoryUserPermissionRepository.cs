/*
 * Gives data access to CategoryUserPermission entities through the QMSDbContext unit of work,
 * adding nothing beyond the generic repository.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class CategoryUserPermissionRepository : GenericRepository<CategoryUserPermission, QMSDbContext>,
    ICategoryUserPermissionRepository
{
    public CategoryUserPermissionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
