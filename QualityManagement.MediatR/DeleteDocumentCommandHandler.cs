/*
 * Two handlers that each change a flag on a document and write one audit trail entry for the
 * change, both through the same unit of work. Each looks the document up and refuses a missing or
 * already deleted one with 404. It then sets its flag and ModifiedDate, queues the audit row and
 * commits everything with a single SaveAsync. The delete handler answers with a DocumentDto
 * carrying a status code, and the archive handler answers with a ServiceResponse.
 */
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Marks the document deleted (its files stay) and records it in the audit trail, as the
    /// caller or, for a retention, the system user that the retention job set.
    /// </summary>
    public class DeleteDocumentCommandHandler : IRequestHandler<DeleteDocumentCommand, DocumentDto>
    {
        private readonly IDocumentRepository _documentRepository;
        private readonly IDocumentAuditTrailRepository _documentAuditTrailRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly UserInfoToken _userInfoToken;

        public DeleteDocumentCommandHandler(IDocumentRepository documentRepository, IDocumentAuditTrailRepository documentAuditTrailRepository,
            IUnitOfWork<QMSDbContext> uow, UserInfoToken userInfoToken)
        {
            _documentRepository = documentRepository;
            _documentAuditTrailRepository = documentAuditTrailRepository;
            _uow = uow;
            _userInfoToken = userInfoToken;
        }

        public async Task<DocumentDto> Handle(DeleteDocumentCommand request, CancellationToken cancellationToken)
        {
            var document = await _documentRepository.FindAsync(request.Id);
            // Treating an already deleted document as absent keeps a repeated delete from adding a
            // second audit entry.
            if (document == null || document.IsDeleted)
            {
                return new DocumentDto { StatusCode = 404, Messages = new List<string> { "Document is not found." } };
            }
            document.IsDeleted = true;
            // ModifiedDate and the audit CreatedDate are both UTC, but they come from separate
            // clock reads, so they can differ slightly.
            document.ModifiedDate = DateTime.UtcNow;
            _documentRepository.Update(document);
            // The audit row takes the acting user's id from the injected UserInfoToken and is
            // written by the same SaveAsync call as the document update.
            _documentAuditTrailRepository.Add(new DocumentAuditTrail
            {
                DocumentId = document.Id,
                CreatedBy = _userInfoToken.Id,
                CreatedDate = DateTime.UtcNow,
                OperationName = DocumentOperation.Deleted
            });
            // Any result of zero or less counts as failure; the cancellation token is not passed
            // to this save.
            if (await _uow.SaveAsync() <= 0)
            {
                return new DocumentDto { StatusCode = 500, Messages = new List<string> { "An unexpected fault happened. Try again later." } };
            }
            // The response echoes only the identifying fields of the deleted document, with status
            // 200.
            return new DocumentDto { Id = document.Id, Name = document.Name, DocumentNumber = document.DocumentNumber, CategoryId = document.CategoryId, StatusCode = 200 };
        }
    }

    /// <summary>Moves the document to the archive and records it in the audit trail.</summary>
    public class ArchiveDocumentCommandHandler : IRequestHandler<ArchiveDocumentCommand, ServiceResponse<bool>>
    {
        private readonly IDocumentRepository _documentRepository;
        private readonly IDocumentAuditTrailRepository _documentAuditTrailRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly UserInfoToken _userInfoToken;

        public ArchiveDocumentCommandHandler(IDocumentRepository documentRepository, IDocumentAuditTrailRepository documentAuditTrailRepository,
            IUnitOfWork<QMSDbContext> uow, UserInfoToken userInfoToken)
        {
            _documentRepository = documentRepository;
            _documentAuditTrailRepository = documentAuditTrailRepository;
            _uow = uow;
            _userInfoToken = userInfoToken;
        }

        public async Task<ServiceResponse<bool>> Handle(ArchiveDocumentCommand request, CancellationToken cancellationToken)
        {
            var document = await _documentRepository.FindAsync(request.DocumentId);
            // A deleted document cannot be archived, but an already archived one is not checked,
            // so archiving it again succeeds and adds another Archive audit entry.
            if (document == null || document.IsDeleted)
            {
                return ServiceResponse<bool>.Return404("Document is not found.");
            }
            document.IsArchive = true;
            document.ModifiedDate = DateTime.UtcNow;
            _documentRepository.Update(document);
            _documentAuditTrailRepository.Add(new DocumentAuditTrail
            {
                DocumentId = document.Id,
                CreatedBy = _userInfoToken.Id,
                CreatedDate = DateTime.UtcNow,
                OperationName = DocumentOperation.Archive
            });
            if (await _uow.SaveAsync() <= 0)
            {
                return ServiceResponse<bool>.Return500();
            }
            return ServiceResponse<bool>.ReturnResultWith200(true);
        }
    }
}
