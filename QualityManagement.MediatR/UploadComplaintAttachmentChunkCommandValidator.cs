/*
 * Validation for a chunk upload checks only that ComplaintAttachmentId passes
 * ValidatorHelper.GuidNotEmpty; the handler checks that a file was sent.
 */
using FluentValidation;


namespace QualityManagement.MediatR
{
    public class UploadComplaintAttachmentChunkCommandValidator : AbstractValidator<UploadComplaintAttachmentChunkCommand>
    {
        public UploadComplaintAttachmentChunkCommandValidator()
        {
            RuleFor(c => c.ComplaintAttachmentId).Must(c => ValidatorHelper.GuidNotEmpty(c)).WithMessage(" ComplaintAttachment Id is required");
        }
    }
}
