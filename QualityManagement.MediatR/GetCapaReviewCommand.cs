/*
 * Request keyed by a single Id that is answered with a list of CapaReview DTOs.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

public class GetCapaReviewCommand : IRequest<ServiceResponse<List<CapaReviewDto>>>
{
	public Guid Id { get; set; }
}
