/*
 * Looks up one document meta tag by the request's Id. A match is mapped to a DTO in a 200 service
 * response, and no match gives a 409 response with a "Not found" message.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;
using Microsoft.EntityFrameworkCore;

namespace QualityManagement.MediatR
{
    public class GetDocumentMetaTagCommandHandler : IRequestHandler<GetDocumentMetaTagCommand, ServiceResponse<DocumentMetaTagDto>>
    {
        private IDocumentMetaTagRepository _documentMetaTagRepository;
        private IMapper _mapper;
        public GetDocumentMetaTagCommandHandler(IDocumentMetaTagRepository _documentMetaTagRepository, IMapper _mapper)
        {
            this._documentMetaTagRepository = _documentMetaTagRepository;
            this._mapper = _mapper;
        }
        public async Task<ServiceResponse<DocumentMetaTagDto>> Handle(GetDocumentMetaTagCommand request, CancellationToken cancellationToken)
        {
            // FirstOrDefaultAsync yields null when no tag has this Id, and the check below turns
            // that into the error response.
            var documentMetaTag = await _documentMetaTagRepository.All.FirstOrDefaultAsync(w => w.Id == request.Id);
            if (documentMetaTag == null)
            {
                // The missing-tag case returns status 409 rather than 404, so callers must check
                // for this code.
                return ServiceResponse<DocumentMetaTagDto>.Return409("Not found");
            }
            return ServiceResponse<DocumentMetaTagDto>.ReturnResultWith200(_mapper.Map<DocumentMetaTagDto>(documentMetaTag));
        }
    }
}
