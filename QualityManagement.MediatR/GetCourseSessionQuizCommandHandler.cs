/*
 * Reads the quiz of one course session, eagerly loading its questions and each question's options,
 * and returns it as a DTO. A missing quiz is logged as a warning but still answered with a success
 * response. Questions are sorted by OrderNo after mapping, and exceptions are logged and returned
 * as an exception response.
 */
using MediatR;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using Microsoft.Extensions.Logging;
using QualityManagement.Repository;
using AutoMapper;
using Microsoft.EntityFrameworkCore;

namespace QualityManagement.MediatR
{
    public class GetCourseSessionQuizCommandHandler : IRequestHandler<GetCourseSessionQuizCommand, ServiceResponse<CourseSessionQuizDto>>
    {
        private readonly ICourseSessionQuizRepository _courseSessionQuizRepository;
        private readonly IMapper _mapper;
        private readonly ILogger<GetCourseSessionQuizCommandHandler> _logger;

        public GetCourseSessionQuizCommandHandler(ICourseSessionQuizRepository courseSessionQuizRepository, IMapper mapper, ILogger<GetCourseSessionQuizCommandHandler> logger)
        {
            _courseSessionQuizRepository = courseSessionQuizRepository;
            _mapper = mapper;
            _logger = logger;
        }

        public async Task<ServiceResponse<CourseSessionQuizDto>> Handle(GetCourseSessionQuizCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Both Include levels are needed so that the mapped DTO carries questions and
                // their options; without them the collections would not be loaded from the
                // database.
                var courseSessionQuiz = await _courseSessionQuizRepository.All
                    .Include(c => c.QuizQuestions)
                    .ThenInclude(d => d.QuizQuestionOptions)
                    .Where(c => c.CourseSessionId == request.CourseSessionId)
                    .FirstOrDefaultAsync();

                if (courseSessionQuiz == null)
                {
                    _logger.LogWarning("Course session quiz not found");
                    // No quiz is not treated as an error, so callers get ReturnSuccess here rather
                    // than a 404-style response.
                    return ServiceResponse<CourseSessionQuizDto>.ReturnSuccess();
                }

                CourseSessionQuizDto courseSessionQuizDto = _mapper.Map<CourseSessionQuizDto>(courseSessionQuiz);
                // The ordering is applied to the mapped DTO list, because the Include does not
                // sort the loaded questions; for example OrderNo values 3, 1, 2 come back as 1, 2,
                // 3. Options inside each question keep their loaded order.
                courseSessionQuizDto.QuizQuestions = courseSessionQuizDto.QuizQuestions.OrderBy(c => c.OrderNo).ToList();
                return ServiceResponse<CourseSessionQuizDto>.ReturnResultWith200(courseSessionQuizDto);
                
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while getting course session quiz");
                return ServiceResponse<CourseSessionQuizDto>.ReturnException(ex);

            }
        }
    }
}
