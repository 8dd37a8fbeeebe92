/*
 * MediatR query for one document's metadata entries, answered with a plain list of DTOs.
 */
using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR
{
    public class GetDocumentMetaDataByIdQuery : IRequest<List<DocumentMetaDataDto>>
    {
        public Guid DocumentId { get; set; }
    }
}
