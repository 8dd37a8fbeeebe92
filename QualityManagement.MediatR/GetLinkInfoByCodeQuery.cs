/*
 * Resolves a shareable link code into the link details a client shows. The handler loads the link
 * together with its document, maps it to a DTO, and copies in the document name and URL. It then
 * hides any stored password behind a flag and marks whether the expiry time has passed. An unknown
 * code yields a 404 response rather than an exception.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
namespace QualityManagement.MediatR
{
    public class GetLinkInfoByCodeQuery : IRequest<ServiceResponse<DocumentShareableLinkDto>>
    {
        public string Code { get; set; }
    }
    public class GetLinkInfoByCodeQueryHanlder : IRequestHandler<GetLinkInfoByCodeQuery, ServiceResponse<DocumentShareableLinkDto>>
    {
        private readonly IDocumentShareableLinkRepository _documentShareableLinkRepository;
        private readonly IMapper _mapper;
        public GetLinkInfoByCodeQueryHanlder(IDocumentShareableLinkRepository _documentShareableLinkRepository, IMapper _mapper)
        {
            this._documentShareableLinkRepository = _documentShareableLinkRepository;
            this._mapper = _mapper;
        }

        public async Task<ServiceResponse<DocumentShareableLinkDto>> Handle(GetLinkInfoByCodeQuery request, CancellationToken cancellationToken)
        {
            // Document is included so its name and URL can be copied below; FirstOrDefaultAsync
            // gives null when no link has this code, which becomes the 404.
            var documentShareableLink = await _documentShareableLinkRepository.AllIncluding(c => c.Document).FirstOrDefaultAsync(c => c.LinkCode == request.Code);
            if (documentShareableLink == null)
            {
                return ServiceResponse<DocumentShareableLinkDto>.Return404();
            }
            var item = _mapper.Map<DocumentShareableLinkDto>(documentShareableLink);
            item.DocumentName = documentShareableLink.Document?.Name;
            item.Url = documentShareableLink.Document?.Url;
            // A non-blank password is cleared from the DTO, and only HasPassword tells the client
            // that one is required.
            if (!string.IsNullOrWhiteSpace(documentShareableLink.Password))
            {
                item.HasPassword = true;
                item.Password = null;
            }
            // With no expiry time the flag keeps its mapped value; an expiry one minute before now
            // marks the link expired.
            if (documentShareableLink.LinkExpiryTime != null)
            {
                item.IsLinkExpired = DateTime.UtcNow > documentShareableLink.LinkExpiryTime;
            }
            return ServiceResponse<DocumentShareableLinkDto>.ReturnResultWith200(item);
        }
    }
}
