/*
 * MediatR request to attach comment text to one document; its handler answers with a wrapped
 * comment DTO.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class AddDocumentCommentCommand : IRequest<ServiceResponse<DocumentCommentDto>>
    {
        public Guid DocumentId { get; set; }
        public string Comment { get; set; }
    }
}
