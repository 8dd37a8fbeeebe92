/*
 * Reports whether a document's content was stored as chunks. The handler resolves one
 * DocumentVersion from the given id and returns its IsChunk flag with a 200 response, or a 404
 * failure when no version matches.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class CheckDocumentStoreAsChunkCommandHandler : IRequestHandler<CheckDocumentStoreAsChunkCommand, ServiceResponse<bool>>
    {
        private IDocumentVersionRepository _documentVersionRepository;


        public CheckDocumentStoreAsChunkCommandHandler(IDocumentVersionRepository documentVersionRepository)
        {
            _documentVersionRepository = documentVersionRepository;
        }
        public async Task<ServiceResponse<bool>> Handle(CheckDocumentStoreAsChunkCommand request, CancellationToken cancellationToken)
        {
            // Because && binds tighter than ||, a row matches if it is the current version of the
            // document with that id, or if its own Id equals the value. Callers may therefore pass
            // either a document id or a version id in DocumentId.
            DocumentVersion documentVersion = await _documentVersionRepository.All.Where(c => (c.DocumentId == request.DocumentId && c.IsCurrentVersion || c.Id == request.DocumentId)).FirstOrDefaultAsync();
            if (documentVersion == null)
            {
                return ServiceResponse<bool>.ReturnFailed(404, "Document version is not found");
            }

            return ServiceResponse<bool>.ReturnResultWith200(documentVersion.IsChunk);

        }
    }

    public class CheckDocumentStoreAsChunkCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid DocumentId { get; set; }
    }

}
