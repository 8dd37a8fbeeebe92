namespace QualityManagement.Data.Resources
{
    /// <summary>A page of courses, what they are filtered by and sorted on.</summary>
    public class CourseResource
    {
        public int Skip { get; set; }
        public int PageSize { get; set; } = 10;
        public string? OrderBy { get; set; }
        public string? Title { get; set; }
        public string? Description { get; set; }
        public CourseStatus? CourseStatus { get; set; }
    }

    /// <summary>A page of the employees to assign courses to, found by name or e-mail.</summary>
    public class EmployeeResource
    {
        public int Skip { get; set; }
        public int PageSize { get; set; } = 10;
        public string? SearchQuery { get; set; }
    }

    /// <summary>A page of assigned courses of an employee, of a course, or of all (PageSize 0: every row).</summary>
    public class AssignedEmployeeCourseResource
    {
        public int Skip { get; set; }
        public int PageSize { get; set; } = 10;
        public Guid? UserId { get; set; }
        public Guid? CourseId { get; set; }
    }
}
