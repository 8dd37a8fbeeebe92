using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using System;
using System.Collections.Generic;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// MediatR request whose handler answers with a ServiceResponse wrapping a list of CategoryDto.
    /// </summary>
    public class GetCategoriesByParentIdCommand : IRequest<ServiceResponse<List<CategoryDto>>>
    {
        /// <summary>
        /// Nullable, so a request can be sent without any parent id.
        /// </summary>
        public Guid? ParentId { get; set; }
    }

}
