/*
 * Query handler that hands the DocumentResource to the repository's GetArchiveDocuments and
 * returns the resulting DocumentList unchanged. No checks, mapping or paging logic run here.
 */
using MediatR;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllArchiveDocumentQuery : IRequest<DocumentList>
    {
        /// <summary>
        /// Carries the filter and paging values; a null value is passed to the repository as it is.
        /// </summary>
        public DocumentResource DocumentResource { get; set; }
    }

    public class GetAllArchiveDocumentQueryHandler : IRequestHandler<GetAllArchiveDocumentQuery, DocumentList>
    {
        private readonly IDocumentRepository _documentRepository;
        public GetAllArchiveDocumentQueryHandler(IDocumentRepository _documentRepository)
        {
            this._documentRepository = _documentRepository;
        }

        public async Task<DocumentList> Handle(GetAllArchiveDocumentQuery request, CancellationToken cancellationToken)
        {
            return await _documentRepository.GetArchiveDocuments(request.DocumentResource);
        }
    }
}
