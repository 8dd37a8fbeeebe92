/*
 * Returns all metadata rows of one document as DTOs in a single database query, taking each row's
 * tag type from its linked meta tag.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetDocumentMetaDataByIdQueryHandler : IRequestHandler<GetDocumentMetaDataByIdQuery, List<DocumentMetaDataDto>>
    {
        private readonly IDocumentMetaDataRepository _documentMetaDataRepository;
        public GetDocumentMetaDataByIdQueryHandler(IDocumentMetaDataRepository _documentMetaDataRepository)
        {
            this._documentMetaDataRepository = _documentMetaDataRepository;
        }
        public async Task<List<DocumentMetaDataDto>> Handle(GetDocumentMetaDataByIdQuery request, CancellationToken cancellationToken)
        {
            // Reading c.DocumentMetaTag.Type inside the Select makes EF Core join the tag table in
            // SQL. A DocumentId with no rows gives an empty list, not null and not a 404.
            return await _documentMetaDataRepository.All.Include(c => c.DocumentMetaTag).Where(c => c.DocumentId== request.DocumentId).Select(c => new DocumentMetaDataDto
            {
                Id = c.Id,
                Metatag = c.Metatag,
                DocumentId = c.DocumentId,
                DocumentMetaTagId = c.DocumentMetaTagId,
                MetaTagDate = c.MetaTagDate,
                MetaTagType=c.DocumentMetaTag.Type

            }).ToListAsync();
        }
    }
}
