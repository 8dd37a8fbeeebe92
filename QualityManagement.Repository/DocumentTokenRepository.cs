/*
 * Gives DocumentToken entities the shared generic repository operations over QMSDbContext through
 * the unit of work, adding no queries of its own.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class DocumentTokenRepository
     : GenericRepository<DocumentToken, QMSDbContext>, IDocumentTokenRepository
    {
        public DocumentTokenRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
