/*
 * Handles the add-comment request. It maps the request onto a comment entity, stages it in the
 * comment repository, then commits through the unit of work. The commit has to follow Add, because
 * the outcome of that commit decides the response. A commit result of zero or less logs an error
 * and yields 500. Otherwise the entity is mapped back to a DTO and returned with 200.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR
{
    public class AddDocumentCommentCommandHandler : IRequestHandler<AddDocumentCommentCommand, ServiceResponse<DocumentCommentDto>>
    {
        private readonly IDocumentCommentRepository _documentCommentRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IMapper _mapper;
        private readonly ILogger<AddDocumentCommentCommandHandler> _logger;

        public AddDocumentCommentCommandHandler(IDocumentCommentRepository _documentCommentRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, ILogger<AddDocumentCommentCommandHandler>  _logger)
        {
            this._documentCommentRepository = _documentCommentRepository;
            this._uow = _uow;
            this._mapper = _mapper;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<DocumentCommentDto>> Handle(AddDocumentCommentCommand request, CancellationToken cancellationToken)
        {

            // The AutoMapper profile decides how DocumentId and Comment, the request's only
            // fields, land on the entity.
            var documentCommentEntity = _mapper.Map<Data.DocumentComment>(request);

            _documentCommentRepository.Add(documentCommentEntity);

            if (await _uow.SaveAsync() <= 0)
            {
                _logger.LogError("Error while adding industry");
                return ServiceResponse<DocumentCommentDto>.Return500();
            }

            // The DTO is built from the entity after the save rather than from the request, so it
            // reflects the entity's state after the commit.
            return ServiceResponse<DocumentCommentDto>.ReturnResultWith200(_mapper.Map<DocumentCommentDto>(documentCommentEntity));
        }
    }
}
