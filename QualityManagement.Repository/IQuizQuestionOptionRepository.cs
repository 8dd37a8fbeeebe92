/*
 * Declares the QuizQuestionOption repository contract, adding nothing to the generic repository's
 * members.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;

namespace QualityManagement.Repository
{
    public interface IQuizQuestionOptionRepository : IGenericRepository<QuizQuestionOption>
    {
    }
}
