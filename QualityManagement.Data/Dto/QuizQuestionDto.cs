/*
 * A course session's quiz travels as one tree: the quiz holds its pass mark and questions, and
 * each question holds its type, its place by OrderNo and its options, with IsCorrect marking the
 * right answers.
 */
namespace QualityManagement.Data.Dto
{
    public class CourseSessionQuizDto
    {
        public Guid Id { get; set; }
        public Guid CourseSessionId { get; set; }
        /// <summary>
        /// PassingScore is a decimal, so a pass mark need not be a whole number.
        /// </summary>
        public decimal PassingScore { get; set; }
        public List<QuizQuestionDto> QuizQuestions { get; set; }
    }

    public class QuizQuestionDto
    {
        public Guid Id { get; set; }
        public Guid CourseSessionQuizId { get; set; }
        public string QuestionText { get; set; }
        public QuestionType QuestionType { get; set; }
        public int OrderNo { get; set; }
        public List<QuizQuestionOptionDto> QuizQuestionOptions { get; set; }
    }

    /// <summary>An option of a question; an option without Id is a new one.</summary>
    public class QuizQuestionOptionDto
    {
        public Guid? Id { get; set; }
        public string OptionText { get; set; }
        public bool IsCorrect { get; set; }
    }
}
