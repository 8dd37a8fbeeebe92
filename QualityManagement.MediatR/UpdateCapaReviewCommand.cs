/*
 * Request to update a CapaReview. Id and CapaRequestId must be set when the object is created,
 * while reviewer, comment and status are optional.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;

namespace QualityManagement.MediatR;

public class UpdateCapaReviewCommand : IRequest<ServiceResponse<CapaReviewDto>>
{
	public required Guid Id { get; set; }
	public required Guid CapaRequestId { get; set; }
	public Guid ReviewedById { get; set; }
	public string ReviewComment { get; set; }
	public CapaReviewStatus Status { get; set; }
}
