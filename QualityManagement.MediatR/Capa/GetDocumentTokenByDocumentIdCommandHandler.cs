/*
 * Returns a stable access token for a document. The first request for a document id creates and
 * saves a new GUID token, and later requests return the stored one, so a document keeps the same
 * token across calls. The token is returned as a string in a 200 response.
 */
using MediatR;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;
using QualityManagement.Domain;

namespace QualityManagement.MediatR.Capa
{
    public class GetDocumentTokenByDocumentIdCommandHandler : IRequestHandler<GetDocumentTokenByDocumentIdCommand, ServiceResponse<string>>
    {
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IDocumentTokenRepository _documentTokenRepository;

        public GetDocumentTokenByDocumentIdCommandHandler(IUnitOfWork<QMSDbContext> _uow,
            IDocumentTokenRepository _documentTokenRepository, 
            ILogger<GetDocumentTokenByDocumentIdCommandHandler> _logger
            )
        {
            this._uow = _uow;
            this._documentTokenRepository = _documentTokenRepository;
        }

        public async Task<ServiceResponse<string>> Handle(GetDocumentTokenByDocumentIdCommand request, CancellationToken cancellationToken)
        {
            // A fresh GUID is generated up front, but it is only used and stored when no token
            // exists yet for this document.
            var token = Guid.NewGuid();
            var prevDocumentToken = await _documentTokenRepository.All.FirstOrDefaultAsync(c => c.DocumentId == request.Id);
            if (prevDocumentToken == null)
            {
                _documentTokenRepository.Add(new DocumentToken
                {
                    CreatedDate = DateTime.UtcNow,
                    DocumentId = request.Id,
                    Token = token,
                });
                // Saving here persists the new token before it is returned, so the next lookup for
                // the same document id finds it and reuses it.
                await _uow.SaveAsync();
            }
            else
            {
                token = prevDocumentToken.Token;
            }

            return ServiceResponse<string>.ReturnResultWith200(token.ToString());
        }
    }
}
