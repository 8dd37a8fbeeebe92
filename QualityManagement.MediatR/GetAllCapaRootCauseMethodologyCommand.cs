/*
 * Request with no parameters for every root cause methodology, answered as a DTO list.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

public class GetAllCapaRootCauseMethodologyCommand : IRequest<ServiceResponse<List<CapaRootCauseMethodologyDto>>>
{

}
