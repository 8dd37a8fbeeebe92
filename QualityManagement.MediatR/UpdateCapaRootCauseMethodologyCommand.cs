/*
 * Request to change a root-cause methodology's name and description by Id, with a validator that
 * requires a non-empty Name and a non-empty Id.
 */
using FluentValidation;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class UpdateCapaRootCauseMethodologyCommand : IRequest<ServiceResponse<CapaRootCauseMethodologyDto>>
    {
        public Guid Id { get; set; }
        /// <summary>
        /// The required modifier makes code that constructs the object set Name, but the value can
        /// still be empty. The validator's NotEmpty rule rejects null, empty and whitespace-only
        /// names.
        /// </summary>
        public required string Name { get; set; }

        public string? Description { get; set; }
    }

    public class UpdateCapaRootCauseMethodologyCommandValidator : AbstractValidator<UpdateCapaRootCauseMethodologyCommand>
    {
        public UpdateCapaRootCauseMethodologyCommandValidator()
        {
            RuleFor(c => c.Name).NotEmpty().WithMessage("Name is required");
            RuleFor(c => c.Id).Must(NotEmptyGuid).WithMessage("id is required");

        }

        private bool NotEmptyGuid(Guid p)
        {
            return p != Guid.Empty;
        }
    }
}
