/*
 * A FluentValidation rule requires a non-empty name on the create risk category command.
 */
using FluentValidation;

namespace QualityManagement.MediatR
{
    public class AddRiskCategoryCommandValidator: AbstractValidator<AddRiskCategoryCommand>
    {
        public AddRiskCategoryCommandValidator() 
        {
            RuleFor(c => c.Name).NotEmpty().WithMessage("name is required");
        }
    }
}
