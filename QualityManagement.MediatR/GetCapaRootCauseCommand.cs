/*
 * Request carrying a CapaRequestId, answered with a ServiceResponse wrapping a list of
 * CapaRootCauseDto.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class GetCapaRootCauseCommand : IRequest<ServiceResponse<List<CapaRootCauseDto>>>
    {
        public Guid CapaRequestId { get; set; }

    }
}
