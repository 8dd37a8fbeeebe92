/*
 * Rejects an AddCategoryCommand whose Name is null, empty or whitespace.
 */
using FluentValidation;

namespace QualityManagement.MediatR
{
    public class AddCategoryCommandValidator : AbstractValidator<AddCategoryCommand>
    {
        public AddCategoryCommandValidator()
        {
            RuleFor(c => c.Name).NotEmpty().WithMessage("Name is required");
        }

    }
}
