using FluentValidation;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// This class is to validate the AddCapaRequestCommand 
    /// </summary>
    public class AddCapaRequestCommandValidator : AbstractValidator<AddCapaRequestCommand>
    {
        public AddCapaRequestCommandValidator()
        {
            RuleFor(c => c.Title).NotEmpty().WithMessage("Title is required");

        }
    }
}
