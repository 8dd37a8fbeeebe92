/*
 * Empty mediator request that carries no data and is answered with a bool.
 */
using MediatR;

namespace QualityManagement.MediatR;

public class RunArchiveRetensionOnDocumentActionConfigurationCommand: IRequest<bool>
{

}
