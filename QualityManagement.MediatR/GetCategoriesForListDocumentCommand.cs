/*
 * A MediatR request with no fields, whose handler answers it with a list of CategoryDto.
 */
using MediatR;
using QualityManagement.Data.Dto;
using System.Collections.Generic;

namespace QualityManagement.MediatR
{
    public class GetCategoriesForListDocumentCommand : IRequest<List<CategoryDto>>
    {
        public GetCategoriesForListDocumentCommand()
        {
        }
    }
}
