/*
 * MediatR request for the root causes recorded against one complaint, answered with a wrapped
 * list.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class GetAllComplaintRootCauseCommand : IRequest<ServiceResponse<List<ComplaintRootCauseDto>>>
    {
        public Guid ComplaintId { get; set; }
    }
}
