using AutoMapper;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

public class GetAllCategoryQuery : IRequest<List<CategoryDto>>
{
    public bool IsParentOnly { get; set; }
}

public class GetAllCategoryQueryHandler : IRequestHandler<GetAllCategoryQuery, List<CategoryDto>>
{
    private ICategoryRepository _categoryRepository;
    private readonly IMapper _mapper;

    public GetAllCategoryQueryHandler(ICategoryRepository _categoryRepository, IMapper _mapper)
    {
        this._categoryRepository = _categoryRepository;
        this._mapper = _mapper;
    }

    /// <summary>
    /// Nothing here is awaited, so the handler runs synchronously.
    /// </summary>
    public async Task<List<CategoryDto>> Handle(GetAllCategoryQuery request, CancellationToken cancellationToken)
    {
        // Archived categories, and with IsParentOnly the child categories, are dropped after the
        // repository call, and ToList materializes the result before mapping. No remaining
        // categories give an empty list.
        var list = _categoryRepository.GetAllDescendantsUsingCTE()
            .Where(c => !c.IsArchive && (!request.IsParentOnly || c.ParentId == null))
            .ToList();

        return _mapper.Map<List<CategoryDto>>(list);
    }
}
