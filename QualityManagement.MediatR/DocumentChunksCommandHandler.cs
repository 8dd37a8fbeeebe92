/*
 * Returns the chunk records of a document version, mapped to DocumentChunkDto and ordered by
 * ChunkIndex. The version is resolved first, and only its Id is used to select the chunk rows. A
 * failed lookup gives a 404 response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class DocumentChunksCommandHandler : IRequestHandler<DocumentChunksCommand, ServiceResponse<List<DocumentChunkDto>>>
    {
        private IDocumentChunkRepository _documentChunkRepository;
        private readonly IDocumentVersionRepository _documentVersionRepository;
        private readonly IMapper _mapper;


        public DocumentChunksCommandHandler(IDocumentChunkRepository documentChunkRepository, IDocumentVersionRepository documentVersionRepository, IMapper mapper)
        {
            _documentChunkRepository = documentChunkRepository;
            _documentVersionRepository = documentVersionRepository;
            _mapper = mapper;
        }

        public async Task<ServiceResponse<List<DocumentChunkDto>>> Handle(DocumentChunksCommand request, CancellationToken cancellationToken)
        {
            // The id may be a version Id or a document id; for a document id, only its current
            // version matches. This is the same rule as the other handlers, with the two
            // conditions written in the opposite order.
            var documentVersion = await _documentVersionRepository.All.Where(c => c.Id == request.DocumentId || (c.DocumentId == request.DocumentId && c.IsCurrentVersion)).FirstOrDefaultAsync();
            if (documentVersion == null)
            {
                return ServiceResponse<List<DocumentChunkDto>>.ReturnFailed(404, "Document version is not found");
            }
            // Ascending ChunkIndex gives the order in which the chunks must be joined to rebuild
            // the file.
            var chunks = await _documentChunkRepository.All.Where(c => c.DocumentVersionId == documentVersion.Id).OrderBy(c => c.ChunkIndex).ToListAsync();

            // A version that exists but has no chunk rows still yields a 200 response with an
            // empty list.
            return ServiceResponse<List<DocumentChunkDto>>.ReturnResultWith200(_mapper.Map<List<DocumentChunkDto>>(chunks));
        }
    }

    public class DocumentChunksCommand : IRequest<ServiceResponse<List<DocumentChunkDto>>>
    {

        public Guid DocumentId { get; set; }
        public bool IsVersion { get; set; }
    }
}
