/*
 * Request that carries the name and description for a new CapaRootCauseMethodology record.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

public class AddCapaRootCauseMethodologyCommand : IRequest<ServiceResponse<CapaRootCauseMethodologyDto>>
{
	public required string Name { get; set; }
	public string Description { get; set; } = default!;
}
