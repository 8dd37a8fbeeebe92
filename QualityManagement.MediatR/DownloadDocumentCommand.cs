/*
 * MediatR request that carries an Id and an IsVersion flag and expects a ServiceResponse wrapping
 * a DocumentDownload in reply.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class DownloadDocumentCommand : IRequest<ServiceResponse<DocumentDownload>>
    {
        public Guid Id { get; set; }
        public bool IsVersion { get; set; }
    }

}
