/*
 * MediatR request naming one chunk of a document version, by DocumentVersionId and ChunkIndex, and
 * expecting a ServiceResponse wrapping a DocumentChunkDownload.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetDocumentChunkCommand : IRequest<ServiceResponse<DocumentChunkDownload>>
    {
        public Guid DocumentVersionId { get; set; }
        public int ChunkIndex { get; set; }

    }
}
