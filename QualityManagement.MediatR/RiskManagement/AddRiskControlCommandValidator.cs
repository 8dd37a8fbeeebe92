/*
 * Checks an AddRiskControlCommand before it is handled. The risk and responsible ids must be
 * non-empty GUIDs, a title is required, and the implementation date may not be in the past.
 */
using System;
using FluentValidation;

namespace QualityManagement.MediatR.RiskManagement
{
    public class AddRiskControlCommandValidator : AbstractValidator<AddRiskControlCommand>
    {
        public AddRiskControlCommandValidator()
        {
            RuleFor(c => c.RiskId)
           .Must(GuidNotEmpty)
           .WithMessage("Risk id is required");

            RuleFor(c => c.ResponsibleId)
          .Must(GuidNotEmpty)
          .WithMessage("Responsible Person id is required");

            RuleFor(c => c.Title)
           .NotEmpty()
           .WithMessage("title is required");

             // DateTime.Today is the local date at midnight, so any time today passes and a date
             // of yesterday fails.
             RuleFor(c => c.ImplementationDate)
                .GreaterThanOrEqualTo(DateTime.Today)
                .WithMessage("ImplementationDate must be today or in the future");

        }

        private bool GuidNotEmpty(Guid p)
        {
            return p != Guid.Empty;
        }
    }
}
