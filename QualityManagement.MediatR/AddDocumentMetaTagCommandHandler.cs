/*
 * Creates a document meta tag only when no tag with the same name exists yet. It queries the
 * repository by name first and returns 409 on any match. Otherwise it maps the request to an
 * entity, gives it a fresh Guid, stages it and commits through the unit of work. A commit result
 * of zero or less gives 500. Success returns the new tag as a DTO with 201.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    
    public class AddDocumentMetaTagCommandHandler : IRequestHandler<AddDocumentMetaTagCommand, ServiceResponse<DocumentMetaTagDto>>
    {
        private readonly IDocumentMetaTagRepository _documentMetaTagRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow;

        public AddDocumentMetaTagCommandHandler(IDocumentMetaTagRepository _documentMetaTagRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow)
        {
            this._documentMetaTagRepository = _documentMetaTagRepository;
            this._mapper = _mapper;
            this._uow = _uow;
        }

        public async Task<ServiceResponse<DocumentMetaTagDto>> Handle(AddDocumentMetaTagCommand request, CancellationToken cancellationToken)
        {
            // The duplicate check matches on Name alone, so a request whose name is already taken
            // is refused even when its Type differs.
            var existingDocMetaTag = await _documentMetaTagRepository
                            .FindBy(c => c.Name == request.Name).FirstOrDefaultAsync();

            if (existingDocMetaTag != null)
            {
                return ServiceResponse<DocumentMetaTagDto>.Return409($"DocumentMetaTag with same name already exists.");
            }

            var entity = _mapper.Map<Data.DocumentMetaTag>(request);
            // The id is assigned here before Add, so the entity carries its key when it is staged
            // and when it is mapped to the returned DTO.
            entity.Id = Guid.NewGuid();

            _documentMetaTagRepository.Add(entity);
            if (await _uow.SaveAsync() <= 0)
            {
                return ServiceResponse<DocumentMetaTagDto>.Return500();
            }

            return ServiceResponse<DocumentMetaTagDto>.ReturnResultWith201(_mapper.Map<DocumentMetaTagDto>(entity));
        }
    }
}
