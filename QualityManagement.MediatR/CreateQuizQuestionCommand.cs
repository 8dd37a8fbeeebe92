/*
 * Request to create a quiz question in a course session, carrying its text, type, OrderNo and
 * options; it is answered with a QuizQuestionDto.
 */
using MediatR;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;
public class CreateQuizQuestionCommand : IRequest<ServiceResponse<QuizQuestionDto>>
{
    public Guid CourseSessionId { get; set; }
    public string QuestionText { get; set; }
    public QuestionType QuestionType { get; set; }
    public int OrderNo { get; set; }
    public List<QuizQuestionOptionDto> QuizQuestionOptions { get; set; }
}
