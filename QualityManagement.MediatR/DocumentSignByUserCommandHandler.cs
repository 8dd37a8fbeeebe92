/*
 * Checks whether the current user is the signer of a document. The user's Id comes from the
 * injected UserInfoToken, and the check is answered by a single existence query against the
 * documents.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Repository;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class DocumentSignByUserCommandHandler : IRequestHandler<DocumentSignByUserCommand, bool>
    {
        private IDocumentRepository _documentRepository;
        private UserInfoToken _userInfoToken;

        public DocumentSignByUserCommandHandler(IDocumentRepository documentRepository, UserInfoToken userInfoToken)
        {
            _documentRepository = documentRepository;
            _userInfoToken = userInfoToken;
        }
        public async Task<bool> Handle(DocumentSignByUserCommand request, CancellationToken cancellationToken)
        {
            // Both conditions must hold on the same row. A document that does not exist also gives
            // false, so callers cannot tell "not found" apart from "signed by someone else".
            return await _documentRepository.All.Where(d => d.Id == request.DocumentId && d.SignById == _userInfoToken.Id).AnyAsync();
        }
    }

    public class DocumentSignByUserCommand : IRequest<bool>
    {
        public Guid DocumentId { get; set; }
    }
}
