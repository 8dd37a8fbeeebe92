/*
 * Looks up a shareable link by its own Id and returns a small view of it: the linked document's Id
 * and name and whether downloading is allowed.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;

using QualityManagement.Helper;
using QualityManagement.Repository;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetDocumenetByLinkIdQueryHandler : IRequestHandler<GetDocumenetByLinkIdQuery, ServiceResponse<DocumentShareableLinkDto>>
    {
        private readonly IDocumentShareableLinkRepository _documentShareableLinkRepository;
        public GetDocumenetByLinkIdQueryHandler(IDocumentShareableLinkRepository _documentShareableLinkRepository)
        {
            this._documentShareableLinkRepository = _documentShareableLinkRepository;
        }

        public async Task<ServiceResponse<DocumentShareableLinkDto>> Handle(GetDocumenetByLinkIdQuery request, CancellationToken cancellationToken)
        {
            // The Document navigation is included so that link.Document.Name can be read below; if
            // no link matches, a plain 404 is returned.
            var link = await _documentShareableLinkRepository.AllIncluding(c => c.Document).FirstOrDefaultAsync(cs => cs.Id == request.Id);
            if (link == null) return ServiceResponse<DocumentShareableLinkDto>.Return404();
            // Only these three fields are copied, so the password and other link settings stay out
            // of the response.
            return ServiceResponse<DocumentShareableLinkDto>.ReturnResultWith200(new DocumentShareableLinkDto
            {
                DocumentId = link.DocumentId,
                DocumentName = link.Document.Name,
                IsAllowDownload = link.IsAllowDownload,
            });

        }
    }
}
