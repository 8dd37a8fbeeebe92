/*
 * Sets the passing score of a course session's quiz, updating the existing quiz or inserting a new
 * one with a fresh id when the session has none. The change is committed through the unit of work,
 * and a save count of zero or less, or any exception, is reported as a failed response with status
 * 500.
 */
using MediatR;
using QualityManagement.Data;
using QualityManagement.Helper;
using Microsoft.Extensions.Logging;
using QualityManagement.Repository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;

namespace QualityManagement.MediatR
{
    public class SaveCourseSessionQuizCommandHandler : IRequestHandler<SaveCourseSessionQuizCommand, ServiceResponse<bool>>
    {
        private readonly ICourseSessionQuizRepository _courseSessionQuizRepository;
        private readonly IUnitOfWork<QMSDbContext> _unitOfWork;
        private readonly ILogger<SaveCourseSessionQuizCommandHandler> _logger;

        public SaveCourseSessionQuizCommandHandler(ICourseSessionQuizRepository courseSessionQuizRepository, IUnitOfWork<QMSDbContext> unitOfWork, ILogger<SaveCourseSessionQuizCommandHandler> logger)
        {
            _courseSessionQuizRepository = courseSessionQuizRepository;
            _unitOfWork = unitOfWork;
            _logger = logger;
        }
        public async Task<ServiceResponse<bool>> Handle(SaveCourseSessionQuizCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // This lookup runs synchronously, unlike the async query in the other handlers,
                // and takes the first quiz matching the course session.
                var courseSessionquiz = _courseSessionQuizRepository.All.Where(d => d.CourseSessionId == request.CourseSessionId).FirstOrDefault();
                if(courseSessionquiz != null)
                {
                    courseSessionquiz.PassingScore = request.PassingScore;
                    // Only PassingScore is changed on the tracked quiz; its questions are left
                    // untouched.
                    _courseSessionQuizRepository.Update(courseSessionquiz);
                }
                else
                {
                    var quiz = new CourseSessionQuiz()
                    {
                        CourseSessionId = request.CourseSessionId,
                        Id = Guid.NewGuid(),
                        PassingScore = request.PassingScore
                    };
                    _courseSessionQuizRepository.Add(quiz);
                }                
                // Unlike the question handler, a count of 0 also counts as failure here, so the
                // save must report at least one written row for the 200 response.
                if(await _unitOfWork.SaveAsync() <= 0)
                {
                    return ServiceResponse<bool>.ReturnFailed(500, "Error while saving quiz");
                }
                return ServiceResponse<bool>.ReturnResultWith200(true);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error while saving quiz");
                // The exception is only logged; the caller receives the same generic 500 message
                // as for a failed save, not the exception details.
                return ServiceResponse<bool>.ReturnFailed(500, "Error while saving quiz");
            }
        }
    }
}
