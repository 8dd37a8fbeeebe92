/*
 * Accepts an id that may be either a document id or a document version id and returns the owning
 * document mapped to a DocumentDto. The version table is searched first, and the document is then
 * loaded by that version's DocumentId.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetDocumentDetailById : IRequest<DocumentDto>
    {
        public Guid Id { get; set; }
    }

    public class GetDocumentDetailByIdHandler : IRequestHandler<GetDocumentDetailById, DocumentDto>
    {
        private readonly IDocumentRepository _documentRepository;
        private readonly IDocumentVersionRepository documentVersionRepository;
        private readonly IMapper mapper;
        public GetDocumentDetailByIdHandler(IDocumentRepository _documentRepository, IDocumentVersionRepository documentVersionRepository, IMapper mapper)
        {
            this._documentRepository = _documentRepository;
            this.documentVersionRepository = documentVersionRepository;
            this.mapper = mapper;
        }

        public async Task<DocumentDto> Handle(GetDocumentDetailById request, CancellationToken cancellationToken)
        {
            // Matches either the current version of the document with this id or the version whose
            // own id equals it; with no ordering, FirstOrDefault takes whichever row the database
            // returns first if both match.
            var documentVersion = await documentVersionRepository.All.Where(c => (c.DocumentId == request.Id && c.IsCurrentVersion == true) || c.Id==request.Id).FirstOrDefaultAsync();
            if (documentVersion == null)
            {
                // Not-found is reported inside the DTO itself, with status 404 and a message,
                // instead of a null result.
                return new DocumentDto { StatusCode = 404, Messages = new List<string> { "Document is not found." } };
            }
            // Loaded by the version's DocumentId, so a version id given as input still resolves to
            // its parent document.
            var document = await _documentRepository.All.Where(c => c.Id == documentVersion.DocumentId).FirstOrDefaultAsync();

            return mapper.Map<DocumentDto>(document);
        }
    }
}
