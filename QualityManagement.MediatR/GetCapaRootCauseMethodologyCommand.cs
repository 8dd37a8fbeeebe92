/*
 * Request for a single root cause methodology, looked up by its required Id.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

public class GetCapaRootCauseMethodologyCommand : IRequest<ServiceResponse<CapaRootCauseMethodologyDto>>
{
	public required Guid Id { get; set; }
}
