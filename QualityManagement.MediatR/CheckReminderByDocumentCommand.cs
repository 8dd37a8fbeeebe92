using MediatR;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>Asks whether the caller is notified by a reminder on the document.</summary>
    public class CheckReminderByDocumentCommand : IRequest<ServiceResponse<bool>>
    {
        public Guid DocumentId { get; set; }
    }
}
