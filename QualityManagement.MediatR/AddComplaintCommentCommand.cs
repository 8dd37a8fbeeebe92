/*
 * Request that adds a comment to one complaint; MediatR dispatches it to a handler that returns
 * the saved comment as a DTO.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;


namespace QualityManagement.MediatR
{
    public class AddComplaintCommentCommand : IRequest<ServiceResponse<ComplaintCommentDto>>
    {
        public required Guid ComplaintId { get; set; }
        public required string CommentText { get; set; }
    }
}
