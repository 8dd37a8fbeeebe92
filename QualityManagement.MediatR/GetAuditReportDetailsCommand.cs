/*
 * MediatR request for an audit's report details by its id, answered with a ServiceResponse of
 * AuditReportDetailsDto.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class GetAuditReportDetailsCommand : IRequest<ServiceResponse<AuditReportDetailsDto>>
    {
        public required Guid Id { get; set; }
    }
}
