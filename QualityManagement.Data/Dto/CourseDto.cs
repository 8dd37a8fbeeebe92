/*
 * Carries courses and their sessions. A course lists its sessions, and each session names its
 * course and says whether it has a quiz.
 */
namespace QualityManagement.Data.Dto
{
    public class CourseDto
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public bool AutoAssignToNewEmployee { get; set; }
        public CourseStatus CourseStatus { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until a list is set.
        /// </summary>
        public List<CourseSessionDto> CourseSessions { get; set; }
    }

    public class CourseSessionDto
    {
        public Guid Id { get; set; }
        public Guid CourseId { get; set; }
        public string CourseName { get; set; }
        public string Title { get; set; }
        public string? Description { get; set; }
        public bool HasQuiz { get; set; }
    }
}
