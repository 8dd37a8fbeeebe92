/*
 * Answers a MediatR request for the categories that descend from one parent. The handler passes
 * the request's ParentId straight to the repository's descendant lookup and wraps the returned
 * list in a 200 service response, with no filtering or mapping of its own.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllDescendantsUsingCTEByParentIdCommand : IRequest<ServiceResponse<List<CategoryDto>>>
    {
        public Guid ParentId { get; set; }
    }

    public class GetAllDescendantsUsingCTEByParentIdCommandHandler : IRequestHandler<GetAllDescendantsUsingCTEByParentIdCommand, ServiceResponse<List<CategoryDto>>>
    {
        private readonly ICategoryRepository _categoryRepository;

        public GetAllDescendantsUsingCTEByParentIdCommandHandler(ICategoryRepository categoryRepository)
        {
            _categoryRepository = categoryRepository;
        }

        /// <summary>
        /// The repository's list is returned unchanged, so an empty list still comes back as a 200
        /// result.
        /// </summary>
        public async Task<ServiceResponse<List<CategoryDto>>> Handle(GetAllDescendantsUsingCTEByParentIdCommand request, CancellationToken cancellationToken)
        {
            // Execution: Fetch and return the list of categories
            return ServiceResponse<List<CategoryDto>>.ReturnResultWith200(_categoryRepository.GetAllDescendantsUsingCTEByParentId(request.ParentId));
        }
    }
}
