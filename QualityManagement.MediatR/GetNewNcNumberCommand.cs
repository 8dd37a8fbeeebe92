/*
 * Parameterless MediatR request that carries no data and whose response type is string.
 */
using MediatR;
namespace QualityManagement.MediatR
{
    public class GetNewNcNumberCommand : IRequest<string> 
    {
        public GetNewNcNumberCommand() { }
    }
}
