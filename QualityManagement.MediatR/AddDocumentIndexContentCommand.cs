/*
 * Declares a MediatR request that carries no data and expects a bool reply.
 */
using MediatR;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class AddDocumentIndexContentCommand : IRequest<bool>
    {
       
    }
}
