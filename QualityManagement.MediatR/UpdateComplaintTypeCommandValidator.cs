/*
 * Checks an UpdateComplaintTypeCommand: Id must satisfy ValidatorHelper.GuidNotEmpty, and Name
 * must be non-empty. Each rule has its own message.
 */
using FluentValidation;

namespace QualityManagement.MediatR
{
    public class UpdateComplaintTypeCommandValidator :AbstractValidator<UpdateComplaintTypeCommand>
    {
        public UpdateComplaintTypeCommandValidator()
        {
            RuleFor(c => c.Id).Must(c => ValidatorHelper.GuidNotEmpty(c)).WithMessage("id is required");
            RuleFor(c => c.Name).NotEmpty().WithMessage("name is required");
        }
    }
}
