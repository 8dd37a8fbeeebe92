/*
 * MediatR request for creating a category with a name, an optional description and an optional
 * parent id, answered with a CategoryDto.
 */
using MediatR;
using QualityManagement.Data.Dto;
using System.ComponentModel.DataAnnotations;

namespace QualityManagement.MediatR
{
    public class AddCategoryAssignToMeCommand : IRequest<CategoryDto>
    {
        [Required(ErrorMessage = "Category Name is required")]
        public string Name { get; set; }

        public string? Description { get; set; }

        public Guid? ParentId { get; set; }
    }
}
