/*
 * A parameterless query for the current user's unread notification count.
 */
using MediatR;

namespace QualityManagement.MediatR
{
    public class GetUserNotificationCountQuery : IRequest<int>
    {
    }
}
