/*
 * MediatR request naming one document comment, by id, for deletion.
 */
using MediatR;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class DeleteDocumentCommentCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }
}
