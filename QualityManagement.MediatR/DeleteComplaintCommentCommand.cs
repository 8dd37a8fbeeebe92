/*
 * Request that deletes one complaint comment by its id and answers with success or failure.
 */
using MediatR;
using System;
using QualityManagement.Helper;


namespace QualityManagement.MediatR
{
    public class DeleteComplaintCommentCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }
}
