/*
 * Builds and searches the full-text index of documents. The indexing handler walks every index row
 * whose Content is still null and fetches the file through DownloadDocumentChunkCommand via the
 * mediator. It extracts text with an extractor chosen by the file extension and saves each row on
 * its own. The search handler chains three queries, from index rows to current versions to
 * documents that are not deleted, and only the final ToListAsync runs them against the database.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Reads the text of every document version still to be indexed (its file downloaded whole)
    /// and marks its document indexed; a version whose file is not uploaded yet waits.
    /// </summary>
    public class AddDocumentIndexContentCommandHandler : IRequestHandler<AddDocumentIndexContentCommand, bool>
    {
        /// <summary>
        /// Index rows with null Content form the work queue; each row holds the DocumentVersionId
        /// whose text it stores.
        /// </summary>
        private readonly IDocumentIndexRepository _documentIndexRepository;
        private readonly IDocumentVersionRepository _documentVersionRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly IMediator _mediator;
        private readonly PathHelper _pathHelper;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<AddDocumentIndexContentCommandHandler> _logger;

        public AddDocumentIndexContentCommandHandler(IDocumentIndexRepository documentIndexRepository, IDocumentVersionRepository documentVersionRepository,
            IDocumentRepository documentRepository, IMediator mediator, PathHelper pathHelper, IUnitOfWork<QMSDbContext> uow, ILogger<AddDocumentIndexContentCommandHandler> logger)
        {
            _documentIndexRepository = documentIndexRepository;
            _documentVersionRepository = documentVersionRepository;
            _documentRepository = documentRepository;
            _mediator = mediator;
            _pathHelper = pathHelper;
            _uow = uow;
            _logger = logger;
        }

        /// <summary>
        /// Always returns true, since failures are only logged. A row that is skipped or fails
        /// keeps Content null, so the next run tries it again.
        /// </summary>
        public async Task<bool> Handle(AddDocumentIndexContentCommand request, CancellationToken cancellationToken)
        {
            foreach (var index in await _documentIndexRepository.All.Where(c => c.Content == null).ToListAsync(cancellationToken))
            {
                try
                {
                    var version = await _documentVersionRepository.FindAsync(index.DocumentVersionId);
                    var document = version == null ? null : await _documentRepository.FindAsync(version.DocumentId);
                    // Rows of missing or deleted documents stay null and are skipped again on
                    // every later run.
                    if (document == null || document.IsDeleted)
                    {
                        continue;
                    }
                    // Both Id and DocumentVersionId carry the version id, so the chunk handler
                    // looks the version up by DocumentVersionId and returns its file whether it is
                    // stored in chunks or whole.
                    var file = await _mediator.Send(new DownloadDocumentChunkCommand { Id = version.Id, DocumentVersionId = version.Id }, cancellationToken);
                    // An empty or failed download, such as a chunked version with no chunk rows
                    // yet, leaves the row for a later run.
                    if (!file.Success || file.Data.Data == null || file.Data.Data.Length == 0)
                    {
                        continue;
                    }
                    // The extension gets exactly one leading dot, so both "pdf" and ".pdf" become
                    // ".pdf".
                    var extractor = ContentExtractorFactory.GetExtractor("." + version.Extension.TrimStart('.'), _pathHelper.DocumentPath);
                    // With no extractor for the type, Content becomes an empty string rather than
                    // null, which takes the row out of the queue for good.
                    index.Content = extractor == null ? "" : new DocumentProcessor(extractor).ProcessDocumentByBytes(file.Data.Data, _pathHelper.TessDataPath, _pathHelper.TessLang);
                    document.IsAddedPageIndxing = true;
                    // Saving inside the loop commits each row and its document flag, so an
                    // exception on a later row does not undo it.
                    await _uow.SaveAsync(cancellationToken);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "The text of document version {Id} could not be read.", index.DocumentVersionId);
                }
            }
            return true;
        }
    }

    /// <summary>The documents, not deleted, whose current version's text holds the words searched for.</summary>
    public class DeepSearchCommandHandler : IRequestHandler<DeepSearchCommand, ServiceResponse<List<DocumentDto>>>
    {
        private readonly IDocumentIndexRepository _documentIndexRepository;
        private readonly IDocumentVersionRepository _documentVersionRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly IMapper _mapper;

        public DeepSearchCommandHandler(IDocumentIndexRepository documentIndexRepository, IDocumentVersionRepository documentVersionRepository,
            IDocumentRepository documentRepository, IMapper mapper)
        {
            _documentIndexRepository = documentIndexRepository;
            _documentVersionRepository = documentVersionRepository;
            _documentRepository = documentRepository;
            _mapper = mapper;
        }

        public async Task<ServiceResponse<List<DocumentDto>>> Handle(DeepSearchCommand request, CancellationToken cancellationToken)
        {
            // A blank or whitespace query returns an empty list with 200 instead of searching.
            if (string.IsNullOrWhiteSpace(request.SearchQuery))
            {
                return ServiceResponse<List<DocumentDto>>.ReturnResultWith200([]);
            }
            // None of these queries runs here; passing them into Contains lets the final query run
            // as one database statement with nested subqueries.
            var versionIds = _documentIndexRepository.All.Where(c => c.Content.Contains(request.SearchQuery)).Select(c => c.DocumentVersionId);
            // Only current versions count, so a word found only in an older version's text does
            // not match its document.
            var documentIds = _documentVersionRepository.All.Where(c => c.IsCurrentVersion && versionIds.Contains(c.Id)).Select(c => c.DocumentId);
            // Documents flagged deleted are dropped even when their text matches.
            var documents = await _documentRepository.All.Where(c => documentIds.Contains(c.Id) && !c.IsDeleted).ToListAsync(cancellationToken);
            return ServiceResponse<List<DocumentDto>>.ReturnResultWith200(_mapper.Map<List<DocumentDto>>(documents));
        }
    }
}
