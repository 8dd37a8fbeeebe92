/*
 * Gives data access to QuizQuestion entities through the shared generic repository, with the unit
 * of work supplying QMSDbContext. It adds no members of its own.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class QuizQuestionRepository : GenericRepository<QuizQuestion, QMSDbContext>, IQuizQuestionRepository
    {
        public QuizQuestionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
