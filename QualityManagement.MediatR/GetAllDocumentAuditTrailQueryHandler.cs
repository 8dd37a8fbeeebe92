/*
 * Answers the audit-trail query by passing its DocumentResource, unchanged and unchecked, to the
 * audit-trail repository and returning that repository's list as is.
 */
using MediatR;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllDocumentAuditTrailQueryHandler : IRequestHandler<GetAllDocumentAuditTrailQuery, DocumentAuditTrailList>
    {
        private readonly IDocumentAuditTrailRepository _documentAuditTrailRepository;

        public GetAllDocumentAuditTrailQueryHandler(IDocumentAuditTrailRepository _documentAuditTrailRepository)
        {
            this._documentAuditTrailRepository = _documentAuditTrailRepository;
        }

        public async Task<DocumentAuditTrailList> Handle(GetAllDocumentAuditTrailQuery request, CancellationToken cancellationToken)
        {
            // No ServiceResponse wrapper is involved, so callers receive the repository's list
            // directly, and any exception propagates.
            return await _documentAuditTrailRepository.GetDocumentAuditTrails(request.DocumentResource);
        }
    }
}
