/*
 * MediatR request with no parameters that asks for a list of audit review details.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using System.Collections.Generic;

namespace QualityManagement.MediatR;

public class AuditDetailByStatusReviewCommand : IRequest<ServiceResponse<List<AuditReviewDetailDto>>>
{
}
