/*
 * Request for archived categories under an optional parent id, answered with a wrapped category
 * list.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetArchiveCategoriesByParentIdCommand : IRequest<ServiceResponse<List<CategoryDto>>>
    {
        public Guid? ParentId { get; set; }
    }
}
