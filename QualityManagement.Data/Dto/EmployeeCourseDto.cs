/*
 * Carries an employee's assignment to a course, with its sessions and quizzes. EmployeeCourseDto
 * holds the whole course and two session counts. The detail and session DTOs flatten course and
 * session titles beside the ids, and a quiz DTO records a pass flag and a decimal score
 * percentage.
 */
using QualityManagement.Data.Entities;

namespace QualityManagement.Data.Dto
{
    public class EmployeeCourseDto
    {
        public Guid Id { get; set; }
        public Guid EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public Guid CourseId { get; set; }
        public CourseDto Course { get; set; }
        public EmployeeCourseStatus Status { get; set; }
        public string Link { get; set; }
        public DateTime? CompletedDate { get; set; }
        /// <summary>
        /// The two counts are stored side by side, for example 2 completed of 5 sessions. No
        /// percentage is kept, so a caller that computes one (2 / 5 = 40%) must guard against a
        /// zero total.
        /// </summary>
        public int TotalSessionCount { get; set; }
        public int TotalCompletedSessionCount { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until set, as is Course above.
        /// </summary>
        public List<EmployeeCourseSessionDto> EmployeeCourseSessions { get; set; }
    }

    /// <summary>A course as the employee opens it from the link.</summary>
    public class EmployeeCourseDetailDto
    {
        public Guid Id { get; set; }
        public Guid CourseId { get; set; }
        public string CourseName { get; set; }
        public string? CourseDescription { get; set; }
        public string EmployeeName { get; set; }
        public EmployeeCourseStatus Status { get; set; }
        public DateTime? CompletedDate { get; set; }
        public List<CourseSessionDto> CourseSessions { get; set; }
    }

    public class EmployeeCourseSessionDto
    {
        public Guid Id { get; set; }
        public Guid EmployeeId { get; set; }
        public Guid CourseSessionId { get; set; }
        public bool IsPassed { get; set; }
        public DateTime? CompletedDate { get; set; }
    }

    public class EmployeeCourseSessionQuizDto
    {
        public Guid Id { get; set; }
        public Guid EmployeeCourseSessionId { get; set; }
        public bool IsPassed { get; set; }
        /// <summary>
        /// ScorePercentage is a decimal, so it can hold a fraction such as 77.78.
        /// </summary>
        public decimal ScorePercentage { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime SubmittedDate { get; set; }
    }

    /// <summary>A question of a quiz as the employee answered it.</summary>
    public class EmployeeCourseSessionQuizQuestionDto
    {
        public Guid QuestionId { get; set; }
        /// <summary>
        /// Starts empty and holds every option the employee picked, so one question can take
        /// several answers.
        /// </summary>
        public List<Guid> SelectedOptionIds { get; set; } = new();
    }

    /// <summary>A session of a course with the employee's progress in it (GetEmployeeCourseSessionByCourseIdCommand).</summary>
    public class EmployeeAssignedCourseSessionDto
    {
        public Guid CourseSessionId { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        /// <summary>
        /// Nullable, so a session can be listed for the course with no employee session row behind
        /// it; IsPassed and CompletedDate then keep their defaults unless set.
        /// </summary>
        public Guid? EmployeeCourseSessionId { get; set; }
        public bool IsPassed { get; set; }
        public DateTime? CompletedDate { get; set; }
    }

    /// <summary>An employee's course session with its session (GetEmployeeCourseSessionByIdCommand).</summary>
    public class EmployeeCourseSessionDetailDto
    {
        public Guid Id { get; set; }
        public Guid EmployeeId { get; set; }
        public Guid CourseSessionId { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public bool IsPassed { get; set; }
        public DateTime? CompletedDate { get; set; }
    }
}
