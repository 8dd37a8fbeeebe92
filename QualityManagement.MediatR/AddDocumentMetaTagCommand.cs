/*
 * MediatR request to create a document meta tag of a given type and name; IsEditable is true
 * unless the caller sets it.
 */
using MediatR;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class AddDocumentMetaTagCommand : IRequest<ServiceResponse<DocumentMetaTagDto>>
    {
        public MetaTagType Type { get; set; }
        public string Name { get; set; }
        public bool IsEditable { get; set; } = true;
    }
}
