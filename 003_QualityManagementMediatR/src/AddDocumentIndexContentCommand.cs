using MediatR;
using QualityManagement.Common.CommonModels.TreeModels;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Carries no fields, so every send is identical; the handler answers with a bool.
    /// </summary>
    public class AddDocumentIndexContentCommand : IRequest<bool>
    {
       
    }
}
