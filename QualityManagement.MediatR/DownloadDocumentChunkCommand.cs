/*
 * MediatR request whose response wraps a DocumentDownload. Id is required, and DocumentVersionId
 * is optional and stays null when not supplied.
 */
using System;
using MediatR;
using Microsoft.AspNetCore.Http;
using QualityManagement.Data.Dto.Document;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class DownloadDocumentChunkCommand : IRequest<ServiceResponse<DocumentDownload>>
    {
        public Guid Id { get; set; }

        public Guid? DocumentVersionId { get; set; }
    }
}
