/*
 * Records a signature by the calling user on a document and stamps the same signer id and UTC date
 * onto the document and, when one exists, its current version. The document is loaded first, and a
 * missing or soft-deleted one ends with a 404 before anything is added. The signature row, the
 * document's sign fields and the version's sign fields are all changed before the single SaveAsync
 * call. The saved signature is then mapped to the returned DTO.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>The caller signs the document: the signature is kept and the document and its current version carry the signer and date.</summary>
    public class AddDocumentSignatureCommandHandler : IRequestHandler<AddDocumentSignatureCommand, ServiceResponse<DocumentSignatureDto>>
    {
        private readonly IDocumentSignatureRepository _documentSignatureRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly IDocumentVersionRepository _documentVersionRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IMapper _mapper;
        private readonly UserInfoToken _userInfoToken;

        public AddDocumentSignatureCommandHandler(IDocumentSignatureRepository documentSignatureRepository, IDocumentRepository documentRepository,
            IDocumentVersionRepository documentVersionRepository, IUnitOfWork<QMSDbContext> uow, IMapper mapper, UserInfoToken userInfoToken)
        {
            _documentSignatureRepository = documentSignatureRepository;
            _documentRepository = documentRepository;
            _documentVersionRepository = documentVersionRepository;
            _uow = uow;
            _mapper = mapper;
            _userInfoToken = userInfoToken;
        }

        public async Task<ServiceResponse<DocumentSignatureDto>> Handle(AddDocumentSignatureCommand request, CancellationToken cancellationToken)
        {
            var document = await _documentRepository.FindAsync(request.DocumentId);
            if (document == null || document.IsDeleted)
            {
                return ServiceResponse<DocumentSignatureDto>.Return404("Document is not found.");
            }
            // The signer is taken from the user token, never from the request. The document and
            // version below copy this object's user id and date, so all three carry the same
            // instant.
            var signature = new DocumentSignature { Id = Guid.NewGuid(), DocumentId = document.Id, SignatureUrl = request.SignatureUrl, SignatureUserId = _userInfoToken.Id, SignatureDate = DateTime.UtcNow };
            _documentSignatureRepository.Add(signature);
            document.SignById = signature.SignatureUserId;
            document.SignDate = signature.SignatureDate;
            // Only the version flagged IsCurrentVersion is stamped. A document without such a
            // version is still signed, and this step is skipped.
            var version = await _documentVersionRepository.All.FirstOrDefaultAsync(c => c.DocumentId == document.Id && c.IsCurrentVersion, cancellationToken);
            if (version != null)
            {
                version.SignById = signature.SignatureUserId;
                version.SignDate = signature.SignatureDate;
            }
            // A save count of zero or less is treated as failure and answered with 500 instead of
            // the signature DTO.
            if (await _uow.SaveAsync(cancellationToken) <= 0)
            {
                return ServiceResponse<DocumentSignatureDto>.Return500();
            }
            return ServiceResponse<DocumentSignatureDto>.ReturnResultWith200(_mapper.Map<DocumentSignatureDto>(signature));
        }
    }
}
