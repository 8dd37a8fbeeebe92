/*
 * Records that an employee viewed a course session media item and rolls the result up into session
 * and course progress. It finds or creates the employee's session record for the media's session
 * and adds or refreshes the per-media view row. For sessions without a quiz, it then marks the
 * session passed once every media item in it has been viewed. After a first save, it compares the
 * number of passed sessions with the course's session count, sets the employee course to Completed
 * or InProgress, and saves again. The first save has to come first, because the second step counts
 * passed sessions from the database.
 */
using MediatR;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;
using QualityManagement.Domain;


namespace QualityManagement.MediatR.EmployeeCoursesSessionMedias
{
    public class MarkSessionMediaAsReadCommandHandler : IRequestHandler<MarkSessionMediaAsReadCommand, ServiceResponse<bool>>
    {
        private readonly ILogger<MarkSessionMediaAsReadCommandHandler> _logger;
        private readonly ICourseSessionMediaRepository _courseSessionMediaRepository;
        private readonly IEmployeeCourseRepository _employeeCourseRepository;
        private readonly IEmployeeCourseSessionRepository _employeeCourseSessionRepository;
        private readonly ICourseSessionQuizRepository _courseSessionQuizRepository;
        private readonly IEmployeeCourseSessionMediaRepository _employeeCourseSessionMediaRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;

        public MarkSessionMediaAsReadCommandHandler(
            ILogger<MarkSessionMediaAsReadCommandHandler> logger,
            ICourseSessionMediaRepository courseSessionMediaRepository,
            IEmployeeCourseRepository employeeCourseRepository,
            IEmployeeCourseSessionRepository employeeCourseSessionRepository,
            ICourseSessionQuizRepository courseSessionQuizRepository,
            IEmployeeCourseSessionMediaRepository employeeCourseSessionMediaRepository,
            IUnitOfWork<QMSDbContext> unitOfWork
            )
        {
            this._logger = logger;
            this._courseSessionMediaRepository = courseSessionMediaRepository;
            this._employeeCourseRepository = employeeCourseRepository;
            this._employeeCourseSessionRepository = employeeCourseSessionRepository;
            this._courseSessionQuizRepository = courseSessionQuizRepository;
            this._employeeCourseSessionMediaRepository = employeeCourseSessionMediaRepository;
            this._uow = unitOfWork;
        }

        public async Task<ServiceResponse<bool>> Handle(MarkSessionMediaAsReadCommand request, CancellationToken cancellationToken)
        {
            var media = await _courseSessionMediaRepository.FindAsync(request.MediaId);
            // A missing media item or employee course is only logged; the handler still returns
            // success and changes nothing.
            if (media == null)
            {
                _logger.LogError($"Media does not exists with id {request.MediaId}");
                return ServiceResponse<bool>.ReturnSuccess();
            }

            var employeeCourse = await _employeeCourseRepository.FindAsync(request.EmployeeCourseId);

            if (employeeCourse == null)
            {
                _logger.LogError($"Employee course does not exists.");
                return ServiceResponse<bool>.ReturnSuccess();
            }

            // All media of the session are loaded now so that the completion check below can
            // compare them with the viewed list.
            var allSessionMedias = await _courseSessionMediaRepository.All.Where(d => d.CourseSessionId == media.CourseSessionId).ToListAsync(cancellationToken);

            // The match is on both the employee course and the media's session, so progress is
            // tracked per enrolment and per session.
            var employeeCourseSession = await _employeeCourseSessionRepository.All.FirstOrDefaultAsync(d => d.EmployeeCourseId == request.EmployeeCourseId && d.CourseSessionId == media.CourseSessionId);
            bool isNewEmployeeCourseSession = false;
            if (employeeCourseSession == null)
            {
                //create new employee course session
                var employeeCourseSessionId = Guid.NewGuid();
                // The first view row is attached through the EmployeeCourseSessionMedias
                // collection of the new session, not through the view repository, and both share
                // the generated session id.
                employeeCourseSession = new EmployeeCourseSession
                {
                    Id = employeeCourseSessionId,
                    CourseSessionId = media.CourseSessionId,
                    EmployeeCourseId = request.EmployeeCourseId,
                    EmployeeId = employeeCourse.EmployeeId,
                    EmployeeCourseSessionMedias = new List<EmployeeCourseSessionMedia>() {
                        new EmployeeCourseSessionMedia{
                            CourseSessionMediaId=media.Id,
                            EmployeeCourseSessionId=employeeCourseSessionId,
                            ModifiedDate = DateTime.UtcNow,
                        }
                    }
                };
                _employeeCourseSessionRepository.Add(employeeCourseSession);
                // Remembered so the completion step below does not call Update on a session that
                // is only being added.
                isNewEmployeeCourseSession = true;
            }
            else
            {
                //Update Employee course session media
                var prevEmployeeCourseSessionMedia = _employeeCourseSessionMediaRepository.All
                    .FirstOrDefault(d => d.EmployeeCourseSessionId == employeeCourseSession.Id && d.CourseSessionMediaId == media.Id);
                // A repeat view of the same media only refreshes ModifiedDate, so no second row is
                // added for that session and media.
                if (prevEmployeeCourseSessionMedia == null)
                {
                    //new employee course session media
                    _employeeCourseSessionMediaRepository.Add(new EmployeeCourseSessionMedia
                    {
                        EmployeeCourseSessionId = employeeCourseSession.Id,
                        CourseSessionMediaId = media.Id,
                        ModifiedDate = DateTime.UtcNow,
                    });
                }
                else
                {
                    //update employee course session media
                    prevEmployeeCourseSessionMedia.ModifiedDate = DateTime.UtcNow;
                    _employeeCourseSessionMediaRepository.Update(prevEmployeeCourseSessionMedia);
                }
            }

            //check if session is completed and set the status
            var hasQuizExamInSession = await _courseSessionQuizRepository.All.AnyAsync(q => q.CourseSessionId == media.CourseSessionId, cancellationToken);
            // Sessions that have a quiz are never passed here; only quiz-free sessions are passed
            // by viewing all their media.
            if (!hasQuizExamInSession)
            {
                var allMediaIds = allSessionMedias.Select(m => m.Id).ToList();
                var viewedMediaIds = await _employeeCourseSessionMediaRepository.All
                                        .Where(x => x.EmployeeCourseSessionId == employeeCourseSession.Id)
                                        .Select(x => x.CourseSessionMediaId).ToListAsync(cancellationToken);
                // The query above reads the database, where a view row added in this call is not
                // saved yet, so the current media id is appended by hand. Duplicates do no harm
                // because only membership is checked.
                viewedMediaIds.Add(request.MediaId);
                // Example: the session has media A, B and C, A and B were viewed before, and C is
                // requested now, so viewed holds A, B and C and the session passes. A session with
                // no media also passes, because All is true on an empty list.
                if (allMediaIds.All(id => viewedMediaIds.Contains(id)))
                {
                    employeeCourseSession.IsPassed = true;
                    employeeCourseSession.CompletedDate = DateTime.UtcNow;
                    if (!isNewEmployeeCourseSession)
                    {
                        _employeeCourseSessionRepository.Update(employeeCourseSession);
                    }
                }
            }

            // This save must happen before the count below, because that count queries passed
            // sessions from the database and would otherwise miss a session that was just passed.
            if (await _uow.SaveAsync(cancellationToken) < 0)
            {
                _logger.LogError($"error while saving employee course session media tracking");
                return ServiceResponse<bool>.Return500();
            }

            //update employee course status: completed when every session of the course is passed
            var courseSessionCount = await _employeeCourseRepository.All.Where(c => c.Id == employeeCourse.Id).Select(c => c.Course.CourseSessions.Count).FirstAsync(cancellationToken);
            // Example: a course with 4 sessions and 4 passed session records becomes Completed;
            // with 3 passed it is set, or set back, to InProgress.
            if (await _employeeCourseSessionRepository.All.CountAsync(s => s.EmployeeCourseId == employeeCourse.Id && s.IsPassed, cancellationToken) == courseSessionCount)
            {
                employeeCourse.Status = EmployeeCourseStatus.Completed;
                employeeCourse.CompletedDate = DateTime.UtcNow;
            }
            else
            {
                employeeCourse.Status = EmployeeCourseStatus.InProgress;
            }
            // The status change is written in a second save; if that save reports a negative
            // result, the handler returns 500 even though the view tracking was already saved.
            _employeeCourseRepository.Update(employeeCourse);
            if (await _uow.SaveAsync() < 0)
            {
                _logger.LogError($"error while saving employee course session media tracking");
                return ServiceResponse<bool>.Return500();
            }
            return ServiceResponse<bool>.ReturnSuccess();
        }
    }
}
