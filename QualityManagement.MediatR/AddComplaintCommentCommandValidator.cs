/*
 * FluentValidation rules for adding a comment: the complaint id must pass
 * ValidatorHelper.GuidNotEmpty, and the comment text must be non-empty.
 */
using FluentValidation;


namespace QualityManagement.MediatR
{
    public class AddComplaintCommentCommandValidator : AbstractValidator<AddComplaintCommentCommand>
    {
        public AddComplaintCommentCommandValidator()
        {

            RuleFor(c => c.ComplaintId).Must(c => ValidatorHelper.GuidNotEmpty(c)).WithMessage("Complaint id is required");

            RuleFor(c => c.CommentText).NotEmpty().WithMessage("comment text is required");
        }
    }
}
