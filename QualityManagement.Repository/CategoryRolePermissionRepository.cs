/*
 * Gives data access to CategoryRolePermission entities through the QMSDbContext unit of work,
 * adding nothing beyond the generic repository.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class CategoryRolePermissionRepository : GenericRepository<CategoryRolePermission, QMSDbContext>,
    ICategoryRolePermissionRepository
{
    public CategoryRolePermissionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
