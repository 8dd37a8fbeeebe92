/*
 * Validates a template update: the Id must not be Guid.Empty and the Name must not be empty, each
 * failing with its own message.
 */
using FluentValidation;

namespace QualityManagement.MediatR
{
    public class UpdateAuditTemplateValidatorCommand : AbstractValidator<UpdateAuditTemplateCommand>
    {
        public UpdateAuditTemplateValidatorCommand()
        {
            RuleFor(c => c.Id).Must(NotEmptyGuid).WithMessage("Id is Required");
            RuleFor(c => c.Name).NotEmpty().WithMessage("Name is required");
        }

        private bool NotEmptyGuid(Guid p)
        {
            return p != Guid.Empty;
        }
    }
}
