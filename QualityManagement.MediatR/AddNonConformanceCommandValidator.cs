/*
 * Rejects an add request whose ReportedById is Guid.Empty, the value an unset Guid property holds.
 */
namespace QualityManagement.MediatR;

using FluentValidation;
using System;

public class AddNonConformanceCommandValidator : AbstractValidator<AddNonConformanceCommand>
{
    public AddNonConformanceCommandValidator()
    {
        RuleFor(c => c.ReportedById)
            .Must(NotEmptyGuid)
            .WithMessage("ReportedBy Id is required");
    }

    private bool NotEmptyGuid(Guid p)
    {
        return p != Guid.Empty;
    }
}
