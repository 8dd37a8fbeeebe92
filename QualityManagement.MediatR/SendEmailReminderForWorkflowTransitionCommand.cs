/*
 * Declares a MediatR request that carries no data and expects a bool result.
 */
using MediatR;

namespace QualityManagement.MediatR;

public class SendEmailReminderForWorkflowTransitionCommand : IRequest<bool>
{
}
