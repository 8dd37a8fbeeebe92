namespace QualityManagement.Data
{
    /// <summary>A training course: its sessions are taken by the employees it is assigned to.</summary>
    public class Course
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public bool AutoAssignToNewEmployee { get; set; }
        public CourseStatus CourseStatus { get; set; }
        public DateTime CreatedDate { get; set; } = DateTime.UtcNow;
        public List<CourseSession> CourseSessions { get; set; } = new();
    }

    public enum CourseStatus
    {
        Active = 0,
        Inactive = 1
    }

    /// <summary>A session of a course: media to read and, when it has one, a quiz to pass.</summary>
    public class CourseSession
    {
        public Guid Id { get; set; }
        public Guid CourseId { get; set; }
        public Course Course { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public CourseSessionQuiz? CourseSessionQuiz { get; set; }
    }
}
