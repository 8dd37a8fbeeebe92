/*
 * Serves AllowFileExtension entities from QMSDbContext through the generic repository base, adding
 * no members beyond its constructor.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;


namespace QualityManagement.Repository
{
    public class AllowFileExtensionRepository : GenericRepository<AllowFileExtension, QMSDbContext>,IAllowFileExtensionRepository
    {
        /// <summary>
        /// Only forwards the injected unit of work to the base.
        /// </summary>
        public AllowFileExtensionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

}
