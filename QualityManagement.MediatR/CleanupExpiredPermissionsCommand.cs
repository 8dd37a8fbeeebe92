/*
 * A request with no data, whose handler answers with a boolean.
 */
using MediatR;

namespace QualityManagement.MediatR
{
    public class CleanupExpiredPermissionsCommand : IRequest<bool>
    {
    }
}
