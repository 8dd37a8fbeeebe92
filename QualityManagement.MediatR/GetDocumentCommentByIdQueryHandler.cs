/*
 * Returns the comments on one document. Each comment's creator is flattened into a "first last"
 * name string, and the comments are projected into DocumentCommentDto. The list is returned
 * directly, without a ServiceResponse wrapper.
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
    public class GetDocumentCommentByIdQueryHandler : IRequestHandler<GetDocumentCommentByIdQuery, List<DocumentCommentDto>>
    {
        private readonly IDocumentCommentRepository _documentCommentRepository;
        public GetDocumentCommentByIdQueryHandler(IDocumentCommentRepository _documentCommentRepository)
        {
            this._documentCommentRepository = _documentCommentRepository;
        }
        public async Task<List<DocumentCommentDto>> Handle(GetDocumentCommentByIdQuery request, CancellationToken cancellationToken)
        {
            // No ordering is applied. A document without comments yields an empty list. The
            // creator's first and last names are joined with a single space.
            return await _documentCommentRepository.All.Include(c=>c.CreatedByUser).Where(c => c.DocumentId == request.DocumentId).Select(c=>new DocumentCommentDto
            {
                Id = c.Id,
                CreatedBy = string.Format("{0} {1}",c.CreatedByUser.FirstName,c.CreatedByUser.LastName),
                CreatedDate = c.CreatedDate,
                Comment = c.Comment,
                DocumentId = c.DocumentId,
                
            }).ToListAsync();
        }
    }


}
