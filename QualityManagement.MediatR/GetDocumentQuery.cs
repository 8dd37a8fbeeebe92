/*
 * Loads one document by id through the repository and wraps it in a ServiceResponse: 200 with the
 * DTO when it exists, otherwise a 404 failure with a message.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetDocumentQuery : IRequest<ServiceResponse<DocumentDto>>
    {
        public Guid Id { get; set; }
    }

    public class GetDocumentQueryHandler : IRequestHandler<GetDocumentQuery, ServiceResponse<DocumentDto>>
    {
        private readonly IDocumentRepository _documentRepository;
        private readonly IUserNotificationRepository _userNotificationRepository;
        public GetDocumentQueryHandler(IDocumentRepository _documentRepository, IUserNotificationRepository _userNotificationRepository)
        {
            this._documentRepository = _documentRepository;
            this._userNotificationRepository = _userNotificationRepository;
        }

        public async Task<ServiceResponse<DocumentDto>> Handle(GetDocumentQuery request, CancellationToken cancellationToken)
        {
            var document = await _documentRepository.GetDocumentById(request.Id);
            // Notifications tied to this id are marked read before the null check, so this runs
            // even when the document is not found; viewing a document therefore has this side
            // effect.
            await _userNotificationRepository.MarkAsReadByDocumentId(request.Id);
            if (document != null)
            {
                return ServiceResponse<DocumentDto>.ReturnResultWith200(document);
            }
            else
            {
                return ServiceResponse<DocumentDto>.ReturnFailed(404, "Document is not found.");
            }
        }
    }
}
