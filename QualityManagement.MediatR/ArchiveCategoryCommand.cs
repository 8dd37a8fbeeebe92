/*
 * MediatR request carrying one category id; sending it yields a ServiceResponse wrapping a
 * CategoryDto.
 */
using System;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class ArchiveCategoryCommand : IRequest<ServiceResponse<CategoryDto>>
    {
        public Guid CategoryId { get; set; }
    }
}
