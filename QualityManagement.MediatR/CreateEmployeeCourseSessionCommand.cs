using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>Starts an employee's course session, or gives the one already started.</summary>
    public class CreateEmployeeCourseSessionCommand : IRequest<ServiceResponse<EmployeeCourseSessionDto>>
    {
        public Guid EmployeeId { get; set; }
        public Guid CourseSessionId { get; set; }
    }

    /// <summary>The answers of the employee whose course Link names to the quiz of a session.</summary>
    public class CreateEmployeeCourseSessionQuizAnswerCommand : IRequest<ServiceResponse<EmployeeCourseSessionQuizDto>>
    {
        public string Link { get; set; }
        public Guid CourseSessionId { get; set; }
        public List<EmployeeCourseSessionQuizQuestionDto> EmployeeCourseSessionQuizQuestions { get; set; } = new();
    }
}
