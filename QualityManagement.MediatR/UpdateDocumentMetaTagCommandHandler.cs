/*
 * Edits a document meta tag by Id, rejecting a name already used by another tag. The duplicate
 * check runs before the existence check, so an unknown Id whose name clashes gets 409, not 404.
 * The found tag is updated through the mapper, saved, and returned as a DTO. There is no try
 * block, so exceptions reach the caller.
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
    public class UpdateDocumentMetaTagCommandHandler : IRequestHandler<UpdateDocumentMetaTagCommand, ServiceResponse<DocumentMetaTagDto>>
    {
        private IDocumentMetaTagRepository _documentMetaTagRepository;
        private IUnitOfWork<QMSDbContext> _uow;
        private IMapper _mapper;
        public UpdateDocumentMetaTagCommandHandler(IDocumentMetaTagRepository _documentMetaTagRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper)
        {
            this._documentMetaTagRepository = _documentMetaTagRepository;
            this._uow = _uow;
            this._mapper = _mapper;
        }
        public async Task<ServiceResponse<DocumentMetaTagDto>> Handle(UpdateDocumentMetaTagCommand request, CancellationToken cancellationToken)
        {
            // Exact equality on Name, so case handling follows the database collation; the tag's
            // own row is excluded.
            var documentMetaTagexist = await _documentMetaTagRepository.All.FirstOrDefaultAsync(c => c.Name == request.Name && c.Id!=request.Id);
            if (documentMetaTagexist != null)
            {
                return ServiceResponse<DocumentMetaTagDto>.Return409("DocumentMetaTag with same name already exists.");
            }
            var documentMetaTagexistWithId = await _documentMetaTagRepository.All.FirstOrDefaultAsync(c => c.Id == request.Id);
            if (documentMetaTagexistWithId == null)
            {
                return ServiceResponse<DocumentMetaTagDto>.Return404("DocumentMetaTag does not exists.");
            }
            // Map writes into the loaded tag and returns that same instance.
            var documentMetaTag = _mapper.Map(request, documentMetaTagexistWithId);
            _documentMetaTagRepository.Update(documentMetaTag);
            var result = await _uow.SaveAsync();
            // Zero or fewer affected rows is reported as 500.
            if (result <= 0) { return ServiceResponse<DocumentMetaTagDto>.Return500(); }
            return ServiceResponse<DocumentMetaTagDto>.ReturnResultWith200(_mapper.Map<DocumentMetaTagDto>(documentMetaTag));
        }
    }
}
