/*
 * MediatR query for one document's comments, answered with a plain list of DTOs.
 */
using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR
{
    public class GetDocumentCommentByIdQuery : IRequest<List<DocumentCommentDto>>
    {
        public Guid DocumentId { get; set; }
    }
}
