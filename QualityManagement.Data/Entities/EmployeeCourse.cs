using QualityManagement.Data.Entities;

namespace QualityManagement.Data
{
    /// <summary>
    /// A course assigned to an employee: Link opens it without login, EmailStatus tells whether the
    /// assignment e-mail has gone out.
    /// </summary>
    public class EmployeeCourse
    {
        public Guid Id { get; set; }
        public Guid EmployeeId { get; set; }
        public User Employee { get; set; }
        public Guid CourseId { get; set; }
        public Course Course { get; set; }
        public EmployeeCourseStatus Status { get; set; }
        public EmailStatus EmailStatus { get; set; }
        public string Link { get; set; }
        public DateTime? CompletedDate { get; set; }
        public List<EmployeeCourseSession> EmployeeCourseSessions { get; set; } = new();
    }

    public enum EmailStatus
    {
        Pending = 0,
        Sent = 1
    }

    /// <summary>An employee's progress in one course session.</summary>
    public class EmployeeCourseSession
    {
        public Guid Id { get; set; }
        public Guid EmployeeId { get; set; }
        public Guid? EmployeeCourseId { get; set; }
        public Guid CourseSessionId { get; set; }
        public CourseSession CourseSession { get; set; }
        public bool IsPassed { get; set; }
        public DateTime? CompletedDate { get; set; }
        public List<EmployeeCourseSessionMedia> EmployeeCourseSessionMedias { get; set; } = new();
    }

    /// <summary>A media of a session that the employee has read, and when last.</summary>
    public class EmployeeCourseSessionMedia
    {
        public Guid Id { get; set; }
        public Guid EmployeeCourseSessionId { get; set; }
        public Guid CourseSessionMediaId { get; set; }
        public DateTime ModifiedDate { get; set; }
    }

    /// <summary>An employee's submitted quiz of a session, with its answers.</summary>
    public class EmployeeCourseSessionQuiz
    {
        public Guid Id { get; set; }
        public Guid EmployeeCourseSessionId { get; set; }
        public bool IsPassed { get; set; }
        public decimal ScorePercentage { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime SubmittedDate { get; set; }
        public List<EmployeeCourseSessionQuizAnswer> EmployeeCourseSessionQuizAnswers { get; set; } = new();
    }

    public class EmployeeCourseSessionQuizAnswer
    {
        public Guid Id { get; set; }
        public Guid EmployeeCourseSessionQuizId { get; set; }
        public Guid QuestionId { get; set; }
        public bool IsCorrect { get; set; }
        public List<EmployeeCourseSessionQuizAnswerOption> EmployeeCourseSessionQuizAnswerOptions { get; set; } = new();
    }

    public class EmployeeCourseSessionQuizAnswerOption
    {
        public Guid Id { get; set; }
        public Guid EmployeeCourseSessionQuizAnswerId { get; set; }
        public Guid OptionId { get; set; }
    }
}

namespace QualityManagement.Data.Entities
{
    /// <summary>A course just assigned and one whose quiz was failed are both Pending, the same value as Assigned.</summary>
    public enum EmployeeCourseStatus
    {
        Assigned = 0,
        Pending = Assigned,
        InProgress = 2,
        Completed = 3
    }
}
