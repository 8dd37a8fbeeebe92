namespace QualityManagement.Data
{
    /// <summary>How many of a course's employees have completed it, are taking it, or are yet to.</summary>
    public class CoursesStatusCountDto
    {
        public int CoursesCompleteCount { get; set; }
        public int CoursesInProgressCount { get; set; }
        public int CoursesPendingCount { get; set; }
    }
}
