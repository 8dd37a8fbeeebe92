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
        public int TotalSessionCount { get; set; }
        public int TotalCompletedSessionCount { get; set; }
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
        public decimal ScorePercentage { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime SubmittedDate { get; set; }
    }

    /// <summary>A question of a quiz as the employee answered it.</summary>
    public class EmployeeCourseSessionQuizQuestionDto
    {
        public Guid QuestionId { get; set; }
        public List<Guid> SelectedOptionIds { get; set; } = new();
    }

    /// <summary>Answer of GetEmployeeCourseSessionByCourseIdCommand, which has no handler yet.</summary>
    public class EmployeeAssignedCourseSessionDto
    {
    }

    /// <summary>Answer of GetEmployeeCourseSessionByIdCommand, which has no handler yet.</summary>
    public class EmployeeCourseSessionDetailDto
    {
    }
}
