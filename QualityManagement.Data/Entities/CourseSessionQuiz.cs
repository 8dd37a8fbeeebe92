/*
 * Defines a session quiz, its ordered questions and their options. A question is single or
 * multiple choice, and its options flag which answers are correct.
 */
namespace QualityManagement.Data
{
    /// <summary>The quiz of a course session: PassingScore is the percentage of right answers that passes it.</summary>
    public class CourseSessionQuiz
    {
        public Guid Id { get; set; }
        public Guid CourseSessionId { get; set; }
        /// <summary>
        /// A percentage: for example, 70 with 10 questions needs 7 right answers.
        /// </summary>
        public decimal PassingScore { get; set; }
        public List<QuizQuestion> QuizQuestions { get; set; } = new();
    }

    public class QuizQuestion
    {
        public Guid Id { get; set; }
        public Guid CourseSessionQuizId { get; set; }
        public string QuestionText { get; set; }
        public QuestionType QuestionType { get; set; }
        /// <summary>
        /// Sets the question's position within the quiz.
        /// </summary>
        public int OrderNo { get; set; }
        public List<QuizQuestionOption> QuizQuestionOptions { get; set; } = new();
    }

    public class QuizQuestionOption
    {
        public Guid Id { get; set; }
        public Guid QuizQuestionId { get; set; }
        public string OptionText { get; set; }
        public bool IsCorrect { get; set; }
        /// <summary>
        /// Marks a deleted option, and DeletedBy holds who deleted it.
        /// </summary>
        public bool IsDeleted { get; set; }
        public Guid? DeletedBy { get; set; }
    }

    public enum QuestionType
    {
        SingleChoice = 0,
        MultipleChoice = 1
    }
}
