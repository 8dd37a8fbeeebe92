/*
 * Serves AIPromptTemplate entities from QMSDbContext through the generic repository base,
 * declaring nothing of its own beyond a constructor.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;


namespace QualityManagement.Repository
{
    public class AIPromptTemplateRepository : GenericRepository<AIPromptTemplate, QMSDbContext>, IAIPromptTemplateRepository
    {
        /// <summary>
        /// The injected unit of work goes straight to the base.
        /// </summary>
        public AIPromptTemplateRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
