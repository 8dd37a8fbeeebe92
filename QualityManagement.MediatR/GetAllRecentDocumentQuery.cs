/*
 * Fetches the recent-documents list for a caller. The query wraps a DocumentResource, and the
 * handler passes it unchanged to the recent-document repository.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllRecentDocumentQuery : IRequest<RecentDocumentList>
    {        
        public DocumentResource DocumentResource { get; set; }        
    }

    public class GetAllRecentDocumentQueryHandler : IRequestHandler<GetAllRecentDocumentQuery, RecentDocumentList>
    {
        private IRecentDocumentRepository _recentDocumentRepository;
        public GetAllRecentDocumentQueryHandler(IRecentDocumentRepository _recentDocumentRepository)
        {
            this._recentDocumentRepository= _recentDocumentRepository;
        }

        public async Task<RecentDocumentList> Handle(GetAllRecentDocumentQuery request, CancellationToken cancellationToken)
        {            
            // The RecentDocumentList built by the repository is returned directly. This handler
            // adds no filtering, mapping or error handling of its own.
            return await _recentDocumentRepository.GetRecentDocuments(request.DocumentResource);
        }
    }
}
