/*
 * Declares FluentValidation rules for a complaint update: the complaint, complaint type and
 * assignee ids must each pass ValidatorHelper.GuidNotEmpty, and the title must not be empty, with
 * a separate message for each failure.
 */
using FluentValidation;

namespace QualityManagement.MediatR
{
    public class UpdateComplaintCommandValidator : AbstractValidator<UpdateComplaintCommand>
    {
        public UpdateComplaintCommandValidator()

        {
            RuleFor(c => c.Id).Must(c => ValidatorHelper.GuidNotEmpty(c)).WithMessage("Complaint id is required");
            RuleFor(c => c.ComplaintTypeId).Must(c => ValidatorHelper.GuidNotEmpty(c)).WithMessage("ComplaintType id is required");
            RuleFor(c => c.AssignedToId).Must(c => ValidatorHelper.GuidNotEmpty(c)).WithMessage("AssignedTo id is required");
            RuleFor(c => c.Title).NotEmpty().WithMessage("Title is required");
        }
    }
}
