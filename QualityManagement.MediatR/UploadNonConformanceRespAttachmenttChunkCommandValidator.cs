/*
 * Rejects a chunk upload request whose NonConformanceRespAttachmentId is Guid.Empty, the default
 * for an unset Guid.
 */
namespace QualityManagement.MediatR
{
    using FluentValidation;
    using System;

    public class UploadNonConformanceRespAttachmenttChunkCommandValidator : AbstractValidator<UploadNonConformanceRespAttachmenttChunkCommand>
    {
        public UploadNonConformanceRespAttachmenttChunkCommandValidator()
        {
            RuleFor(c => c.NonConformanceRespAttachmentId)
            .Must(NotEmptyGuid)
            .WithMessage("NonConformanceRespAttachment id Required");
        }

        /// <summary>
        /// True for any Guid except Guid.Empty; whether the attachment exists is not checked here.
        /// </summary>
        private bool NotEmptyGuid(Guid p)
        {
            return p != Guid.Empty;
        }
    }
}
