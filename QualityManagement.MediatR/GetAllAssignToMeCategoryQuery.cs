/*
 * Request returning a list of CategoryDto; IsParentOnly is the only filter it carries.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class GetAllAssignToMeCategoryQuery : IRequest<List<CategoryDto>>
    {
        public bool IsParentOnly { get; set; }
    }
}
