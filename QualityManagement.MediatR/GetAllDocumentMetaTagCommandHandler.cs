/*
 * Handles the request for all document meta tags. It reads the repository's All query sorted
 * newest first by CreatedDate, maps the entities to DTOs with AutoMapper, and wraps the list in a
 * 200 service response.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using Microsoft.EntityFrameworkCore;

namespace QualityManagement.MediatR
{
    public class GetAllDocumentMetaTagCommandHandler : IRequestHandler<GetAllDocumentMetaTagCommand, ServiceResponse<List<DocumentMetaTagDto>>>
    {
        private IDocumentMetaTagRepository _documentMetaTagRepository;
        private IMapper _mapper;
        public GetAllDocumentMetaTagCommandHandler(IDocumentMetaTagRepository _documentMetaTagRepository, IMapper _mapper)
        {
            this._documentMetaTagRepository = _documentMetaTagRepository;
            this._mapper = _mapper;
        }
        public async Task<ServiceResponse<List<DocumentMetaTagDto>>> Handle(GetAllDocumentMetaTagCommand request, CancellationToken cancellationToken)
        {
            // The sort comes before ToListAsync, so it is part of the database query, and the
            // cancellation token lets an aborted request stop the read.
            var documentMetaTags = await _documentMetaTagRepository.All.OrderByDescending(c=>c.CreatedDate).ToListAsync(cancellationToken);
            // An empty result still gives a 200 with an empty list, so callers can treat having no
            // tags as an ordinary result.
            if (documentMetaTags.Count == 0)
            {
                return ServiceResponse<List<DocumentMetaTagDto>>.ReturnResultWith200(new List<DocumentMetaTagDto>());
            }
            return ServiceResponse<List<DocumentMetaTagDto>>.ReturnResultWith200(_mapper.Map<List<DocumentMetaTagDto>>(documentMetaTags));
        }
    }
}
