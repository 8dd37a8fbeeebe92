/*
 * Loads a document entity by its primary key through the repository and maps it to a DocumentDto
 * with AutoMapper.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetDocumentByIdQuery : IRequest<DocumentDto>
    {
        public Guid Id { get; set; }
    }

    public class GetDocumentByIdQueryHandler : IRequestHandler<GetDocumentByIdQuery, DocumentDto>
    {
        private readonly IDocumentRepository _documentRepository;
        private readonly IMapper _mapper;
        public GetDocumentByIdQueryHandler(IDocumentRepository _documentRepository, IMapper _mapper)
        {
            this._documentRepository = _documentRepository;
            this._mapper = _mapper;
        }

        public async Task<DocumentDto> Handle(GetDocumentByIdQuery request, CancellationToken cancellationToken)
        {
            var document = await _documentRepository.FindAsync(request.Id);

            // When FindAsync finds nothing, the null entity goes to the mapper; AutoMapper by
            // default maps a null source to a null result.
            return _mapper.Map<DocumentDto>(document);
        }
    }
}
