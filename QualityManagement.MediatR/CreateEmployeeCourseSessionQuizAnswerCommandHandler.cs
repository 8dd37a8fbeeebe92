/*
 * Grades a quiz submitted for one course session of an employee's course assignment, stores the
 * result, and updates session and course completion. The assignment is found by its Link together
 * with its session records; the record for the requested session is reused or created. An earlier
 * quiz on that record is removed and replaced by a new one whose answers are graded against the
 * correct options. The pass mark comes from the session quiz's PassingScore. All changes go out in
 * one unit-of-work save, and any exception is logged and becomes a 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class CreateEmployeeCourseSessionQuizAnswerCommandHandler : IRequestHandler<CreateEmployeeCourseSessionQuizAnswerCommand, ServiceResponse<EmployeeCourseSessionQuizDto>>
    {

        private IQuizQuestionOptionRepository quizQuestionOptionRepository;
        private IEmployeeCourseSessionQuizRepository employeeCourseSessionQuizRepository;
        private IUnitOfWork<QMSDbContext> unitOfWork;
        private ILogger<CreateEmployeeCourseSessionQuizAnswerCommandHandler> logger;
        private IMapper mapper;
        private IEmployeeCourseRepository employeeCourseRepository;
        private IEmployeeCourseSessionRepository employeeCourseSessionRepository;
        private ICourseSessionRepository courseSessionRepository;

        public CreateEmployeeCourseSessionQuizAnswerCommandHandler(IQuizQuestionOptionRepository quizQuestionOptionRepository, IEmployeeCourseSessionQuizRepository employeeCourseSessionQuizRepository, IUnitOfWork<QMSDbContext> unitOfWork, ILogger<CreateEmployeeCourseSessionQuizAnswerCommandHandler> logger, IMapper mapper, IEmployeeCourseRepository employeeCourseRepository, IEmployeeCourseSessionRepository employeeCourseSessionRepository, ICourseSessionRepository courseSessionRepository)
        {
            this.quizQuestionOptionRepository = quizQuestionOptionRepository;
            this.employeeCourseSessionQuizRepository = employeeCourseSessionQuizRepository;
            this.unitOfWork = unitOfWork;
            this.logger = logger;
            this.mapper = mapper;
            this.employeeCourseRepository = employeeCourseRepository;
            this.employeeCourseSessionRepository = employeeCourseSessionRepository;
            this.courseSessionRepository = courseSessionRepository;
        }

        public async Task<ServiceResponse<EmployeeCourseSessionQuizDto>> Handle(CreateEmployeeCourseSessionQuizAnswerCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Link identifies the assignment. Its session records are loaded with it because
                // both the record lookup and the completion check below read that collection.
                EmployeeCourse? employeeCourse = employeeCourseRepository.All
                    .Include(d => d.EmployeeCourseSessions)
                    .ThenInclude(s => s.CourseSession)
                    .ThenInclude(c => c.CourseSessionQuiz)
                    .FirstOrDefault(x => x.Link == request.Link);

                // An unknown link is answered with 409, not 404.
                if (employeeCourse == null)
                {
                    return ServiceResponse<EmployeeCourseSessionQuizDto>.Return409("Employee course is not assigned");
                }

                // The session is loaded on its own with its quiz, because the requested session
                // need not have a record under this assignment yet.
                CourseSession? courseSession = await courseSessionRepository.AllIncluding(d => d.CourseSessionQuiz).FirstOrDefaultAsync(d => d.Id == request.CourseSessionId);

                if (courseSession == null)
                {
                    return ServiceResponse<EmployeeCourseSessionQuizDto>.Return404("Course session not found.");
                }

                // Remembers whether the record came from the database, so that it is updated
                // rather than added near the end.
                bool isEmployeeCourseSessionExists = true;

                EmployeeCourseSession? employeeCourseSession = employeeCourse.EmployeeCourseSessions.FirstOrDefault(x => x.CourseSessionId == request.CourseSessionId);
                if (employeeCourseSession == null)
                {
                    isEmployeeCourseSessionExists = false;
                    // The Id is set here because the new quiz below refers to it before anything
                    // is saved.
                    employeeCourseSession = new EmployeeCourseSession()
                    {
                        Id = Guid.NewGuid(),
                        CourseSessionId = request.CourseSessionId,
                        EmployeeCourseId = employeeCourse.Id,
                        EmployeeId = employeeCourse.EmployeeId
                    };

                }
                else
                {
                    // On a resubmission, the first quiz found for this record is removed, and the
                    // new one is added below.
                    EmployeeCourseSessionQuiz? quiz = await employeeCourseSessionQuizRepository.All.FirstOrDefaultAsync(c => c.EmployeeCourseSessionId == employeeCourseSession.Id);
                    if (quiz != null)
                    {
                        employeeCourseSessionQuizRepository.Remove(quiz);
                    }
                }

                // The quiz starts as not passed with a score of zero; both values are overwritten
                // after grading.
                EmployeeCourseSessionQuiz employeeCousseSessionQuiz = new EmployeeCourseSessionQuiz
                {
                    Id = Guid.NewGuid(),
                    IsPassed = false,
                    ScorePercentage = 0,
                    StartDate = DateTime.UtcNow,
                    SubmittedDate = DateTime.UtcNow,
                    EmployeeCourseSessionId = employeeCourseSession.Id
                };

                // Duplicate answers for one question are collapsed to the first one submitted, so
                // no question is scored twice.
                var submittedQuestions = request.EmployeeCourseSessionQuizQuestions
                    .GroupBy(d => d.QuestionId)
                    .Select(g => g.First())
                    .ToList();

                List<Guid> questionIds = submittedQuestions.Select(d => d.QuestionId).ToList();

                // All options of the answered questions are loaded in one query and then filtered
                // per question in memory.
                List<QuizQuestionOption> quizQuestionOptions = await quizQuestionOptionRepository.All.Where(x => questionIds.Contains(x.QuizQuestionId)).ToListAsync();

                // This is read before grading. If the session has no quiz, it throws, and the
                // catch below turns that into a 500.
                decimal passingScore = courseSession.CourseSessionQuiz.PassingScore;

                List<EmployeeCourseSessionQuizAnswer> employeeCourseSessionQuizAnswers = new List<EmployeeCourseSessionQuizAnswer>();

                foreach (var answer in submittedQuestions)
                {
                    List<Guid> correctOptions = quizQuestionOptions.Where(q => q.QuizQuestionId == answer.QuestionId && q.IsCorrect)
                                                              .Select(q => q.Id)
                                                              .ToList();

                    // An answer is correct only when the selected set equals the correct set
                    // exactly. With correct options {A, C}, selecting {A, C} is correct, {A} or
                    // {A, B, C} is not, and an empty selection never is.
                    EmployeeCourseSessionQuizAnswer employeeCourseSessionQuizAnswer = new EmployeeCourseSessionQuizAnswer
                    {
                        EmployeeCourseSessionQuizId = employeeCousseSessionQuiz.Id,
                        QuestionId = answer.QuestionId,
                        IsCorrect = answer.SelectedOptionIds.Any() && answer.SelectedOptionIds.All(o => correctOptions.Contains(o)) && correctOptions.All(o => answer.SelectedOptionIds.Contains(o)),
                        EmployeeCourseSessionQuizAnswerOptions = answer.SelectedOptionIds.Select(d => new EmployeeCourseSessionQuizAnswerOption()
                        {
                            OptionId = d
                        }).ToList()

                    };

                    employeeCourseSessionQuizAnswers.Add(employeeCourseSessionQuizAnswer);
                }

                employeeCousseSessionQuiz.SubmittedDate = DateTime.UtcNow;
                // The score is a percentage of distinct answered questions: 3 correct of 4 gives
                // 3m / 4 * 100 = 75. The decimal cast avoids integer division. An empty submission
                // divides by zero, which lands in the catch as a 500.
                employeeCousseSessionQuiz.ScorePercentage = (decimal)employeeCourseSessionQuizAnswers.Count(x => x.IsCorrect) / questionIds.Count * 100;
                // Passing is inclusive: with a PassingScore of 75, a score of 75 passes.
                employeeCousseSessionQuiz.IsPassed = employeeCousseSessionQuiz.ScorePercentage >= passingScore;
                employeeCousseSessionQuiz.EmployeeCourseSessionQuizAnswers = employeeCourseSessionQuizAnswers;
                // The session record takes the outcome of the latest quiz, so a failed
                // resubmission sets a passed session back to not passed.
                employeeCourseSession.CompletedDate = DateTime.UtcNow;
                employeeCourseSession.IsPassed = employeeCousseSessionQuiz.IsPassed;

                if (isEmployeeCourseSessionExists)
                {
                    employeeCourseSessionRepository.Update(employeeCourseSession);
                }
                else
                {
                    employeeCourseSessionRepository.Add(employeeCourseSession);
                }
                

                // Added in the same pending save as the session record. The graded answers go with
                // it through the EmployeeCourseSessionQuizAnswers collection.
                employeeCourseSessionQuizRepository.Add(employeeCousseSessionQuiz);

                // Counts every session of the assignment's course in the database, to compare with
                // the employee's session records.
                int courseSessionCount = await courseSessionRepository.All.CountAsync(c => c.CourseId == employeeCourse.CourseId);

                // Read from the collection loaded with the assignment at the start of this
                // handler.
                int employeeSessionCount = employeeCourse.EmployeeCourseSessions.Count;
                

                // The course is Completed only when the counts match and every loaded record is
                // passed. Otherwise it is set to Pending, even if it was Completed before, and
                // CompletedDate is left as it was.
                if (employeeSessionCount == courseSessionCount && employeeCourse.EmployeeCourseSessions.All(s => s.IsPassed))
                {
                    employeeCourse.Status = EmployeeCourseStatus.Completed;
                    employeeCourse.CompletedDate = DateTime.UtcNow;
                }
                else
                {
                    employeeCourse.Status = EmployeeCourseStatus.Pending;
                }

                employeeCourseRepository.Update(employeeCourse);


                // As in the session-creation handler, only a negative save count is treated as
                // failure.
                if (await unitOfWork.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<EmployeeCourseSessionQuizDto>.Return500("Failed to create quiz answer.");
                }

                return ServiceResponse<EmployeeCourseSessionQuizDto>.ReturnResultWith201(mapper.Map<EmployeeCourseSessionQuizDto>(employeeCousseSessionQuiz));
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error occurred while creating employee course session quiz answer.");
                return ServiceResponse<EmployeeCourseSessionQuizDto>.Return500("Failed to create quiz answer.");
            }
        }
    }
}
