/*
 * Rejects an upload chunk command whose CapaAttachmentId is Guid.Empty.
 */
using System;
using FluentValidation;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// This class is to validate the UploadCapaAttechmentChunkCommand 
    /// </summary>
    public class UploadCapaAttechmentChunkCommandValidator : AbstractValidator<UploadCapaAttechmentChunkCommand>
    {
        public UploadCapaAttechmentChunkCommandValidator()
        {
            // An unset default Guid fails here with the given message; any other value passes,
            // whether it exists or not.
            RuleFor(c => c.CapaAttachmentId).Must(NotEmptyGuid).WithMessage("NonConformanceRespAttachment id Required");

        }
        private bool NotEmptyGuid(Guid p)
        {
            return p != Guid.Empty;
        }


    }
}
