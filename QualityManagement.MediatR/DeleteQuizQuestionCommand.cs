/*
 * Request to delete the quiz question with Id; it is answered with a bool.
 */
using MediatR;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

public class DeleteQuizQuestionCommand : IRequest<ServiceResponse<bool>>
{
    public Guid Id { get; set; }
}
