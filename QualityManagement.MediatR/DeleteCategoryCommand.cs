using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Request carrying the Id of the category to delete, answered with a CategoryDto.
    /// </summary>
    public class DeleteCategoryCommand : IRequest<CategoryDto>
    {
        public Guid Id { get; set; }
    }
}
