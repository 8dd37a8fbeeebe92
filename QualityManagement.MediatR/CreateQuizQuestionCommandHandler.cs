/*
 * Adds one quiz question to the quiz of a course session and creates that quiz on the fly, with a
 * passing score of 1, when the session has none yet. The lookup, the possible quiz insert and the
 * question insert are all staged on the repositories and committed together by a single SaveAsync
 * on the unit of work. The saved question is mapped back to a DTO for the response, and any
 * exception is logged and turned into an exception response instead of being rethrown.
 */
using MediatR;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using Microsoft.Extensions.Logging;
using QualityManagement.Repository;
using AutoMapper;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;
using Microsoft.EntityFrameworkCore;

namespace QualityManagement.MediatR
{
    public class CreateQuizQuestionCommandHandler : IRequestHandler<CreateQuizQuestionCommand, ServiceResponse<QuizQuestionDto>>
    {
        private readonly ICourseSessionQuizRepository _courseSessionQuizRepository;
        private readonly IMapper _mapper;
        private readonly ILogger<CreateQuizQuestionCommandHandler> _logger;
        private readonly IQuizQuestionRepository _quizQuestionRepository;
        private readonly IUnitOfWork<QMSDbContext> _unitOfWork;

        public CreateQuizQuestionCommandHandler(ICourseSessionQuizRepository courseSessionQuizRepository, IMapper mapper, ILogger<CreateQuizQuestionCommandHandler> logger, IQuizQuestionRepository quizQuestionRepository, IUnitOfWork<QMSDbContext> unitOfWork)
        {
            _courseSessionQuizRepository = courseSessionQuizRepository;
            _mapper = mapper;
            _logger = logger;
            _quizQuestionRepository = quizQuestionRepository;
            _unitOfWork = unitOfWork;
        }
        public async Task<ServiceResponse<QuizQuestionDto>> Handle(CreateQuizQuestionCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Only the first quiz matching the course session is used; no ordering is applied,
                // so if several existed, which one is picked is not fixed.
                var quiz = await _courseSessionQuizRepository.All.FirstOrDefaultAsync(c => c.CourseSessionId == request.CourseSessionId);
                var courseSessionQuizId = Guid.NewGuid();

                if (quiz == null)
                {
                    _courseSessionQuizRepository.Add(new CourseSessionQuiz() { Id = courseSessionQuizId, CourseSessionId = request.CourseSessionId, PassingScore = 1 });
                }
                else
                {
                    courseSessionQuizId = quiz.Id;
                }

                QuizQuestion question = _mapper.Map<QuizQuestion>(request);
                // Linking by id rather than by navigation works in both branches, because the new
                // quiz and the question are committed in the same save.
                question.CourseSessionQuizId = courseSessionQuizId;
                _quizQuestionRepository.Add(question);

                // Only a negative count from SaveAsync is treated as failure here, so a result of
                // 0 still leads to the 200 response.
                if (await _unitOfWork.SaveAsync() < 0)
                {
                    _logger.LogWarning("Error while saving quiz question");
                    return ServiceResponse<QuizQuestionDto>.Return500("Error while saving quiz question");
                }
                return ServiceResponse<QuizQuestionDto>.ReturnResultWith200(_mapper.Map<QuizQuestionDto>(question));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while creating quiz question");
                return ServiceResponse<QuizQuestionDto>.ReturnException(ex);
            }
        }
    }
}
