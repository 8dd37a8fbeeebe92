/*
 * Request to update an existing root cause, identified by Id, with its CapaRequest link, optional
 * methodology and optional description.
 */
using FluentValidation;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class UpdateCapaRootCauseCommand : IRequest<ServiceResponse<CapaRootCauseDto>>
    {
        public Guid Id { get; set; }
        public Guid CapaRequestId { get; set; }
        public Guid? MethodologyId { get; set; }
        public string? Description { get; set; }
    }
}
