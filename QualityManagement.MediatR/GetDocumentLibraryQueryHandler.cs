/*
 * Answers a GetDocumentLibraryQuery by passing its Email and DocumentResource to the document
 * repository and returning the repository's DocumentList unchanged.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetDocumentLibraryQueryHandler : IRequestHandler<GetDocumentLibraryQuery, DocumentList>
    {
        private readonly IDocumentRepository _documentRepository;
        public GetDocumentLibraryQueryHandler(IDocumentRepository _documentRepository)
        {
            this._documentRepository = _documentRepository;
        }

        /// <summary>
        /// Lists the library for Email using the inherited DocumentResource; the repository does
        /// all the selecting.
        /// </summary>
        public async Task<DocumentList> Handle(GetDocumentLibraryQuery request, CancellationToken cancellationToken)
        {
            // The handler applies no checks or defaults of its own, so null or empty values go to
            // GetDocumentsLibrary as given, and any exception from it reaches the caller.
            return await _documentRepository.GetDocumentsLibrary(request.Email, request.DocumentResource);
        }
    }
}
