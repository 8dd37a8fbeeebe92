/*
 * Updates a quiz question and brings its options in line with the list sent in the request.
 * Options without an Id are added, options whose Id matches a stored option are edited, and stored
 * options whose Id is absent from the request are soft-deleted. Everything is saved in one
 * SaveAsync, after which the question is reloaded with its options for the response. Exceptions
 * are logged and become 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using QualityManagement.Common.UnitOfWork;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;

namespace QualityManagement.MediatR;

public class UpdateQuizeQuestionCommandHandler : IRequestHandler<UpdateQuizeQuestionCommand, ServiceResponse<QuizQuestionDto>>
{
    private IQuizQuestionRepository _quizQuestionRepository;
    private IQuizQuestionOptionRepository _quizQuestionOptionRepository;
    private ILogger<UpdateQuizeQuestionCommandHandler> _logger;
    private IMapper _mapper;
    private IUnitOfWork<QMSDbContext> _unitOfWork;
    private UserInfoToken _userInfoToken;

    public UpdateQuizeQuestionCommandHandler(IQuizQuestionRepository quizQuestionRepository,
        IQuizQuestionOptionRepository quizQuestionOptionRepository,
        ILogger<UpdateQuizeQuestionCommandHandler> logger, IMapper mapper,
        IUnitOfWork<QMSDbContext> unitOfWork,
        UserInfoToken userInfoToken)
    {
        _quizQuestionRepository = quizQuestionRepository;
        _quizQuestionOptionRepository = quizQuestionOptionRepository;
        _logger = logger;
        _mapper = mapper;
        _unitOfWork = unitOfWork;
        _userInfoToken = userInfoToken;
    }

    public async Task<ServiceResponse<QuizQuestionDto>> Handle(UpdateQuizeQuestionCommand request,
        CancellationToken cancellationToken)
    {
        try
        {
            // Options are loaded before the null check; when the question is missing they are
            // simply unused.
            var question = await _quizQuestionRepository.All.FirstOrDefaultAsync(c => c.Id == request.Id);
            var existingOptions =
                await _quizQuestionOptionRepository.All.Where(c => c.QuizQuestionId == request.Id).ToListAsync();
            if (question == null)
            {
                _logger.LogWarning("Quiz question not found");
                return ServiceResponse<QuizQuestionDto>.Return404("Quiz question not found");
            }

            question.QuestionText = request.QuestionText;
            question.QuestionType = request.QuestionType;
            question.OrderNo = request.OrderNo;
            // When the request has no option list, the stored options are mapped back to DTOs with
            // their Ids, so every one counts as an update and none is deleted.
            request.QuizQuestionOptions ??= _mapper.Map<List<QuizQuestionOptionDto>>(existingOptions);
            
            var newOptions = request.QuizQuestionOptions.Where(c => !c.Id.HasValue).ToList();
            var updateOptions = request.QuizQuestionOptions.Where(c => c.Id.HasValue).ToList();
            var optionIdsFromUI = request.QuizQuestionOptions.Where(c => c.Id.HasValue).Select(cs => cs.Id);
            // Example: stored A, B, C and a request of A edited plus a new D gives A updated, D
            // added, and B and C soft-deleted.
            var deletedOptions = existingOptions.Where(c => !optionIdsFromUI.Contains(c.Id)).ToList();
            foreach (var option in updateOptions)
            {
                var existingOption = existingOptions.FirstOrDefault(c => c.Id == option.Id);
                // A request Id that matches no stored option of this question is ignored.
                if (existingOption != null)
                {
                    existingOption.OptionText = option.OptionText;
                    existingOption.IsCorrect = option.IsCorrect;
                    _quizQuestionOptionRepository.Update(existingOption);
                }
            }
            foreach (var option in newOptions)
            {
                // New options are linked to the question by QuizQuestionId only.
                _quizQuestionOptionRepository.Add(new QuizQuestionOption()
                {
                    OptionText = option.OptionText,
                    IsCorrect = option.IsCorrect,
                    QuizQuestionId = question.Id
                });
            }
            
            foreach (var deletedOption in deletedOptions)
            {
                // Soft delete: the row stays, marked deleted with the current user as DeletedBy.
                deletedOption.DeletedBy = _userInfoToken.Id;
                deletedOption.IsDeleted  = true;
                _quizQuestionOptionRepository.Update(deletedOption);
            }
            _quizQuestionRepository.Update(question);
            var result = await _unitOfWork.SaveAsync();
            // Zero or fewer affected rows returns 500.
            if (result <= 0)
            {
                _logger.LogWarning("Error while updating quiz question");
                return ServiceResponse<QuizQuestionDto>.Return500("Error while updating quiz question");
            }

            // Re-read without tracking and with options included, so the DTO reflects what was
            // saved.
            question = await _quizQuestionRepository.All.AsNoTracking().Include(c => c.QuizQuestionOptions)
                .FirstOrDefaultAsync(c => c.Id == request.Id);
            return ServiceResponse<QuizQuestionDto>.ReturnResultWith200(_mapper.Map<QuizQuestionDto>(question));
        }
        catch (Exception ex)
        {
            _logger.LogError(ex,"Error while updating quiz question");
            return ServiceResponse<QuizQuestionDto>.Return500("Error while updating quiz question");
        }
    }
}
