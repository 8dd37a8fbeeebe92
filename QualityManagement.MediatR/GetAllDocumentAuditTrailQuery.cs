/*
 * MediatR query for document audit trails, with criteria carried in a DocumentResource and
 * answered with a DocumentAuditTrailList.
 */
using MediatR;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllDocumentAuditTrailQuery : IRequest<DocumentAuditTrailList>
    {
        public DocumentResource DocumentResource { get; set; }
    }
}
