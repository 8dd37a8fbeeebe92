/*
 * Rejects an add-audit-template request whose Name is null, empty or whitespace, with "Name is
 * required".
 */
using FluentValidation;

namespace QualityManagement.MediatR;

public class AddAuditTemplateValidatorCommand : AbstractValidator<AddAuditTemplateCommand>
{
    public AddAuditTemplateValidatorCommand()
    {
        RuleFor(c => c.Name).NotEmpty().WithMessage("Name is required");
    }
}
