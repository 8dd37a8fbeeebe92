/*
 * A MediatR request carrying one flag, answered with a list of category DTOs.
 */
using MediatR;
using QualityManagement.Data.Dto;
using System.Collections.Generic;

namespace QualityManagement.MediatR
{
    public class GetAllAssignToMeCategorySearchQuery : IRequest<List<CategoryDto>>
    {
        public bool IsParentOnly { get; set; }
    }
}
