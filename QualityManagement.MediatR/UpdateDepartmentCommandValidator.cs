/*
 * FluentValidation rules for the department update command: Id must not be Guid.Empty, and Name
 * must be non-empty, each failing with its own message.
 */
using FluentValidation;

namespace QualityManagement.MediatR
{
    public class UpdateDepartmentCommandValidator : AbstractValidator<UpdateDepartmentCommand>
    {
        public UpdateDepartmentCommandValidator()
        {
            RuleFor(c => c.Id).Must(NotEmptyGuid).WithMessage("Id is required");
            RuleFor(c => c.Name).NotEmpty().WithMessage("Name uis required");
        }

        private bool NotEmptyGuid(Guid p)
        {
            return p != Guid.Empty;
        }
    }
}
