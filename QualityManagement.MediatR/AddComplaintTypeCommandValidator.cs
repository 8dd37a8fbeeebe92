/*
 * Rejects an AddComplaintTypeCommand whose Name is null, empty or whitespace, with the message
 * "name is required"; Description is not checked.
 */
using FluentValidation;
using FluentValidation.Results;

namespace QualityManagement.MediatR
{
    public class AddComplaintTypeCommandValidator : AbstractValidator<AddComplaintTypeCommand>
    {
        public AddComplaintTypeCommandValidator()
        {
           
            RuleFor(c => c.Name).NotEmpty().WithMessage("name is required");
        }
    }
}
