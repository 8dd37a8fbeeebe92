/*
 * Defines a MediatR request with no parameters, answered with a list of DocumentByCategory.
 */
using MediatR;
using QualityManagement.Data.Dto;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Has no properties, so every instance sends an identical request.
    /// </summary>
    public class GetDocumentsByCategoryQuery : IRequest<List<DocumentByCategory>>
    {
        
    }
}
