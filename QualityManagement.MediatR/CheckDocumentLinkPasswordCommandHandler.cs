/*
 * Checks a password supplied for a shareable document link against the one stored on that link.
 * The handler finds the link by id through the injected repository, decodes the stored Base64
 * value as UTF-8 text and compares it with the request's password.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Repository;
using QualityManagement.Data;
using System;
using System.Text;

namespace QualityManagement.MediatR
{
    public class CheckDocumentLinkPasswordCommandHandler : IRequestHandler<CheckDocumentLinkPasswordCommand, bool>
    {
        private readonly IDocumentShareableLinkRepository documentShareableLinkRepository;

        public CheckDocumentLinkPasswordCommandHandler(IDocumentShareableLinkRepository _documentShareableLinkRepository)
        {
            documentShareableLinkRepository = _documentShareableLinkRepository;
        }

        public async Task<bool> Handle(CheckDocumentLinkPasswordCommand request, CancellationToken cancellationToken)
        {
            var linkData = await documentShareableLinkRepository.All.FirstOrDefaultAsync(c => c.Id == request.Id);
            // An unknown link id returns false, the same answer as a wrong password.
            if (linkData == null)
            {
                return false;
            }

            // A stored value that is not valid Base64 makes this throw a FormatException rather
            // than return false.
            var decodedPassword = Convert.FromBase64String(linkData.Password);
            // The comparison is ordinal and case-sensitive; for example, a stored "YWJj" decodes
            // to "abc", so only "abc" matches.
            return Encoding.UTF8.GetString(decodedPassword) == request.Password;
        }
    }
}
