/*
 * Deletes one quiz question by id. The handler loads the entity, removes it through the repository
 * and commits through the unit of work, turning every outcome into a ServiceResponse<bool>: 404
 * when the question is missing, 500 when the save writes nothing or anything throws, otherwise 200
 * with true.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class DeleteQuizQuestionCommandHandler : IRequestHandler<DeleteQuizQuestionCommand, ServiceResponse<bool>>
{
    private readonly IQuizQuestionRepository _quizQuestionRepository;
    private readonly IUnitOfWork<QMSDbContext> _unitOfWork;
    private readonly ILogger<DeleteQuizQuestionCommandHandler> _logger;

    public DeleteQuizQuestionCommandHandler(
        IQuizQuestionRepository quizQuestionRepository,
        IUnitOfWork<QMSDbContext> unitOfWork,
        ILogger<DeleteQuizQuestionCommandHandler> logger)
    {
        _quizQuestionRepository = quizQuestionRepository;
        _unitOfWork = unitOfWork;
        _logger = logger;
    }

    public async Task<ServiceResponse<bool>> Handle(DeleteQuizQuestionCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // A null result means no question has this id, so nothing is removed.
            var quizQuestion = await _quizQuestionRepository.FindAsync(request.Id);
            if (quizQuestion == null)
            {
                _logger.LogWarning("Quiz question not found");
                return ServiceResponse<bool>.Return404("Quiz question not found");
            }

            _quizQuestionRepository.Remove(quizQuestion);

            // A save that reports zero or fewer written rows is answered with 500 rather than
            // success.
            if (await _unitOfWork.SaveAsync(cancellationToken) <= 0)
            {
                _logger.LogWarning("Error while deleting quiz question");
                return ServiceResponse<bool>.Return500("Error while deleting quiz question");
            }

            return ServiceResponse<bool>.ReturnResultWith200(true);
        }
        catch (Exception ex)
        {
            // Exceptions are logged with their details and give the same 500 message as a failed
            // save.
            _logger.LogError(ex, "Error while deleting quiz question");
            return ServiceResponse<bool>.Return500("Error while deleting quiz question");
        }
    }
}
