/*
 * MediatR request naming one document meta tag, by id, for deletion.
 */
using MediatR;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class DeleteDocumentMetaTagCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid Id { get; set; }
    }
}
