/*
 * Implements the MatTableSetting repository on the generic repository over QMSDbContext. Every
 * member comes from the base class, and the constructor only passes the unit of work through.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository;

public class MatTableSettingReposistory : GenericRepository<MatTableSetting, QMSDbContext>,
    IMatTableSettingReposistory
{
    public MatTableSettingReposistory(IUnitOfWork<QMSDbContext> uow) : base(uow)
    {
    }
}
