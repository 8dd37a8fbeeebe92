using MediatR;

namespace QualityManagement.MediatR
{
    /// <summary>Sends the e-mails of the course assignments not yet told (sent by a hosted service).</summary>
    public class SendEmailSchedulerAssignCourseCommand : IRequest<bool>
    {
    }
}
