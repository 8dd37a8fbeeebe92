/*
 * Request that names by Id the root cause methodology to delete, answered with a bool.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

public class DeleteCapaRootCauseMethodologyCommand : IRequest<ServiceResponse<bool>>
{
	public required Guid Id { get; set; }
}
