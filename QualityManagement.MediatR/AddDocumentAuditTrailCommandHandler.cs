/*
 * Records one audit trail entry for a document. It builds the entity from the command and stamps
 * it with the caller's Id from the injected UserInfoToken and the current UTC time. It turns the
 * operation text into a DocumentOperation through ParseEnum, stages the entity with the repository
 * and commits it through the unit of work. A save result of -1 or lower returns a DTO with status
 * 500 and a message. Any other result, including 0, maps the entity to the returned DTO.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Repository;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class AddDocumentAuditTrailCommandHandler : IRequestHandler<AddDocumentAuditTrailCommand, DocumentAuditTrailDto>
    {
        private readonly IDocumentAuditTrailRepository _documentAuditTrailRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IMapper _mapper;
        /// <summary>
        /// Per-request user details; only its Id is read, becoming CreatedBy.
        /// </summary>
        private readonly UserInfoToken _userInfo;

        public AddDocumentAuditTrailCommandHandler(IDocumentAuditTrailRepository _documentAuditTrailRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, UserInfoToken _userInfo)
        {
            this._documentAuditTrailRepository = _documentAuditTrailRepository;
            this._uow = _uow;
            this._mapper = _mapper;
            this._userInfo = _userInfo;
        }

        /// <summary>
        /// Records one audit entry, stamped with the current user and UTC time.
        /// </summary>
        public async Task<DocumentAuditTrailDto> Handle(AddDocumentAuditTrailCommand request, CancellationToken cancellationToken)
        {
            var entity = new Data.Entities.DocumentAuditTrail();
            {
                entity.DocumentId = request.DocumentId;
                entity.CreatedBy = _userInfo.Id;
                entity.CreatedDate = DateTime.UtcNow;
                // Throws if OperationName is null or matches no DocumentOperation name, before
                // anything is added.
                entity.OperationName = ParseEnum(request.OperationName);
            }
            // Add only stages the entity in the shared context, so nothing is written until
            // SaveAsync runs on the next step.
            _documentAuditTrailRepository.Add(entity);

            // Failure is judged by SaveAsync's count; for example a result of 0 is not below -1
            // and falls through to the mapped success DTO.
            if(await _uow.SaveAsync() <= -1)
            {
                return new DocumentAuditTrailDto
                {
                    StatusCode = 500,
                    Messages = new List<string>()
                    {
                        "An unexpected fault happened. Try again later."
                    }
                };
            }
            return _mapper.Map<DocumentAuditTrailDto>(entity);
        }

        /// <summary>
        /// Case-insensitive, so "read" and "Read" give the same member; a numeric string parses as
        /// the underlying value.
        /// </summary>
        public DocumentOperation ParseEnum(string value)
        {
            return (DocumentOperation)Enum.Parse(typeof(DocumentOperation), value, true);
        }
    }
}
