/*
 * Validates chunk upload requests, rejecting any whose AuditResponseAttachmentId is Guid.Empty;
 * the missing-file check is done in the handler.
 */
using FluentValidation;
using System;

namespace QualityManagement.MediatR;

public class UploadAuditResponseAttachmenttChunkCommandValidator : AbstractValidator<UploadAuditResponseAttachmenttChunkCommand>
{

    public UploadAuditResponseAttachmenttChunkCommandValidator()
    {
        RuleFor(c => c.AuditResponseAttachmentId)
            .Must(NotEmptyGuid)
            .WithMessage("AuditResponseAttachmentChunk id Required");
    }

    bool NotEmptyGuid(Guid p)
    {
        return p != Guid.Empty;
    }
}
