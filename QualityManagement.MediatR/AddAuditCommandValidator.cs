/*
 * Checks an audit request before it is handled: the auditor Id and the template Id must each
 * differ from Guid.Empty, each with its own error message.
 */
using FluentValidation;

namespace QualityManagement.MediatR
{
    public class AddAuditCommandValidator : AbstractValidator<AddAuditCommand>
    {
        public AddAuditCommandValidator()
        {
            RuleFor(c => c.AuditorId).Must(NotEmptyGuid).WithMessage("Auditor Id is required");
            RuleFor(c => c.AuditTemplateId).Must(NotEmptyGuid).NotEmpty().WithMessage("AuditTemplate Id is required");
        }

        private bool NotEmptyGuid(Guid p)
        {
            return p != Guid.Empty;
        }
    }
}
