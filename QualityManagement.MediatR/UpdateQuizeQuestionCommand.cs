/*
 * Request to update the quiz question with Id, carrying new text, type, order number and options;
 * Id and QuestionText must be set when the command is created.
 */
using MediatR;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

public class UpdateQuizeQuestionCommand: IRequest<ServiceResponse<QuizQuestionDto>>
{
    public required Guid Id { get; set; }
    public required string QuestionText { get; set; }
    public QuestionType QuestionType { get; set; }
    public int OrderNo { get; set; }
    public List<QuizQuestionOptionDto> QuizQuestionOptions { get; set; }
}
