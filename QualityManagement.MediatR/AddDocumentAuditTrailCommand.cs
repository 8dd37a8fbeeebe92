/*
 * MediatR request carrying a document id and an operation name, answered with an audit-trail DTO.
 */
using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR
{
    public class AddDocumentAuditTrailCommand : IRequest<DocumentAuditTrailDto>
    {
        public Guid DocumentId { get; set; }
        public string OperationName { get; set; }
    }
}
