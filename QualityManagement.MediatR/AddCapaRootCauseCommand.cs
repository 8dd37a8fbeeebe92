/*
 * Defines the request for adding a root cause to a CapaRequest, with an optional methodology and
 * description, and a FluentValidation validator that rejects a missing CapaRequestId.
 */
using FluentValidation;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class AddCapaRootCauseCommand : IRequest<ServiceResponse<CapaRootCauseDto>>
    {
        public Guid CapaRequestId { get; set; }
        public Guid? MethodologyId { get; set; }
        public string? Description { get; set; }
    }
    public class AddCapaRootCauseCommandValidator : AbstractValidator<AddCapaRootCauseCommand>
    {
        public AddCapaRootCauseCommandValidator()
        {
            RuleFor(c => c.CapaRequestId).Must(GuidNotEmpty).WithMessage("CapaRequest id is required");
        }
        /// <summary>
        /// An omitted Guid property defaults to Guid.Empty, so this rule catches ids left out of
        /// the request.
        /// </summary>
        bool GuidNotEmpty(Guid p)
        {
            return p != Guid.Empty;
        }
    }
}
