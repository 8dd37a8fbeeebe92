/*
 * FluentValidation rules for UpdateCapaRootCauseCommand: both Id and CapaRequestId must differ
 * from Guid.Empty, each with its own message, while MethodologyId and Description are not checked.
 */
using AutoMapper;
using FluentValidation;
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class UpdateCapaRootCauseCommandValidator : AbstractValidator<UpdateCapaRootCauseCommand>
    {
        public UpdateCapaRootCauseCommandValidator()
        {
            RuleFor(c => c.Id).Must(GuidNotEmpty).WithMessage("id is required");
            RuleFor(c => c.CapaRequestId).Must(GuidNotEmpty).WithMessage("CapaRequest id is required");
        }

        /// <summary>
        /// An omitted Guid property defaults to Guid.Empty, so this rejects missing ids.
        /// </summary>
        bool GuidNotEmpty(Guid p)
        {
            return p != Guid.Empty;
        }
    }
}
