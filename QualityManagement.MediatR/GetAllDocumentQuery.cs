/*
 * Query handler that hands the DocumentResource to the repository's GetDocuments and returns the
 * resulting DocumentList unchanged, with no checks or mapping of its own.
 */
using MediatR;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllDocumentQuery : IRequest<DocumentList>
    {
        /// <summary>
        /// Carries the filter and paging values; a null value is passed to the repository as it is.
        /// </summary>
        public DocumentResource DocumentResource { get; set; }
    }

    public class GetAllDocumentQueryHandler : IRequestHandler<GetAllDocumentQuery, DocumentList>
    {
        private readonly IDocumentRepository _documentRepository;
        public GetAllDocumentQueryHandler(IDocumentRepository _documentRepository)
        {
            this._documentRepository = _documentRepository;
        }

        public async Task<DocumentList> Handle(GetAllDocumentQuery request, CancellationToken cancellationToken)
        {
            return await _documentRepository.GetDocuments(request.DocumentResource);
        }
    }
}
