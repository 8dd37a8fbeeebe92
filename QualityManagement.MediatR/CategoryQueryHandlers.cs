/*
 * MediatR handlers that read folders (categories) and their sharing, plus one that deletes a
 * folder by sending the background-deletion command through the mediator. The read handlers query
 * the repositories' All sets, leave out deleted rows and, in most of them, archived rows, and map
 * the results to CategoryDto with AutoMapper. The sharing handlers identify the caller through the
 * injected user token and combine direct user permissions with permissions granted to the caller's
 * roles. The role ids are kept as an unexecuted query, so the database resolves them inside the
 * permission query. No handler in this file saves changes itself.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>Deletes a folder with its descendants, as the background job does.</summary>
    public class DeleteCategoryCommandHandler : IRequestHandler<DeleteCategoryCommand, CategoryDto>
    {
        private readonly ICategoryRepository _categoryRepository;
        private readonly IMediator _mediator;
        private readonly IMapper _mapper;

        public DeleteCategoryCommandHandler(ICategoryRepository categoryRepository, IMediator mediator, IMapper mapper)
        {
            _categoryRepository = categoryRepository;
            _mediator = mediator;
            _mapper = mapper;
        }

        public async Task<CategoryDto> Handle(DeleteCategoryCommand request, CancellationToken cancellationToken)
        {
            // A folder that is already soft-deleted counts as missing, so a repeated delete
            // returns 404 instead of running the deletion again.
            var category = await _categoryRepository.FindAsync(request.Id);
            if (category == null || category.IsDeleted)
            {
                // Errors travel in the DTO's StatusCode and Messages fields because this handler
                // returns a bare CategoryDto, not a ServiceResponse.
                return new CategoryDto { StatusCode = 404, Messages = ["Not Found"] };
            }
            // The removal itself is done by whichever handler takes
            // DeleteCategoryFromBackgroundServiceCommand. Only its boolean result is seen here,
            // and false becomes a 500 with a generic message.
            if (!await _mediator.Send(new DeleteCategoryFromBackgroundServiceCommand { CategoryId = request.Id }, cancellationToken))
            {
                return new CategoryDto { StatusCode = 500, Messages = ["An unexpected fault happened. Try again later."] };
            }
            // The response is mapped from the folder loaded above, and StatusCode is set to 200 by
            // hand for the same reason errors are carried in the DTO.
            var result = _mapper.Map<CategoryDto>(category);
            result.StatusCode = 200;
            return result;
        }
    }

    /// <summary>The folders directly under ParentId (the top ones when null), neither archived nor deleted.</summary>
    public class GetCategoriesByParentIdCommandHandler : IRequestHandler<GetCategoriesByParentIdCommand, ServiceResponse<List<CategoryDto>>>
    {
        private readonly ICategoryRepository _categoryRepository;
        private readonly IMapper _mapper;

        public GetCategoriesByParentIdCommandHandler(ICategoryRepository categoryRepository, IMapper mapper)
        {
            _categoryRepository = categoryRepository;
            _mapper = mapper;
        }

        public async Task<ServiceResponse<List<CategoryDto>>> Handle(GetCategoriesByParentIdCommand request, CancellationToken cancellationToken)
        {
            // EF Core's null comparison makes a null ParentId match rows whose ParentId is null.
            // Filtering and sorting by name both run in the database.
            var categories = await _categoryRepository.All.Where(c => c.ParentId == request.ParentId && !c.IsArchive && !c.IsDeleted).OrderBy(c => c.Name).ToListAsync(cancellationToken);
            return ServiceResponse<List<CategoryDto>>.ReturnResultWith200(_mapper.Map<List<CategoryDto>>(categories));
        }
    }

    /// <summary>The archived folders under ParentId; when null, the folders that were archived themselves.</summary>
    public class GetArchiveCategoriesByParentIdCommandHandler : IRequestHandler<GetArchiveCategoriesByParentIdCommand, ServiceResponse<List<CategoryDto>>>
    {
        private readonly ICategoryRepository _categoryRepository;
        private readonly IMapper _mapper;

        public GetArchiveCategoriesByParentIdCommandHandler(ICategoryRepository categoryRepository, IMapper mapper)
        {
            _categoryRepository = categoryRepository;
            _mapper = mapper;
        }

        public async Task<ServiceResponse<List<CategoryDto>>> Handle(GetArchiveCategoriesByParentIdCommand request, CancellationToken cancellationToken)
        {
            // request.ParentId is a captured value, so only one column test applies per query:
            // ParentId when a parent is given, ArchiveParentId == null otherwise.
            var categories = await _categoryRepository.All
                .Where(c => c.IsArchive && !c.IsDeleted && (request.ParentId == null ? c.ArchiveParentId == null : c.ParentId == request.ParentId))
                .OrderBy(c => c.Name).ToListAsync(cancellationToken);
            return ServiceResponse<List<CategoryDto>>.ReturnResultWith200(_mapper.Map<List<CategoryDto>>(categories));
        }
    }

    /// <summary>The folders shared with the caller or one of the caller's roles, within their dates.</summary>
    public class GetAllAssignToMeCategoryQueryHandler : IRequestHandler<GetAllAssignToMeCategoryQuery, List<CategoryDto>>,
        IRequestHandler<GetAllAssignToMeCategorySearchQuery, List<CategoryDto>>
    {
        private readonly ICategoryRepository _categoryRepository;
        private readonly ICategoryUserPermissionRepository _categoryUserPermissionRepository;
        private readonly ICategoryRolePermissionRepository _categoryRolePermissionRepository;
        private readonly IUserRoleRepository _userRoleRepository;
        private readonly UserInfoToken _userInfoToken;
        private readonly IMapper _mapper;

        public GetAllAssignToMeCategoryQueryHandler(ICategoryRepository categoryRepository, ICategoryUserPermissionRepository categoryUserPermissionRepository,
            ICategoryRolePermissionRepository categoryRolePermissionRepository, IUserRoleRepository userRoleRepository, UserInfoToken userInfoToken, IMapper mapper)
        {
            _categoryRepository = categoryRepository;
            _categoryUserPermissionRepository = categoryUserPermissionRepository;
            _categoryRolePermissionRepository = categoryRolePermissionRepository;
            _userRoleRepository = userRoleRepository;
            _userInfoToken = userInfoToken;
            _mapper = mapper;
        }

        /// <summary>
        /// Both request types reach the same lookup, and only their IsParentOnly flag is read.
        /// </summary>
        public Task<List<CategoryDto>> Handle(GetAllAssignToMeCategoryQuery request, CancellationToken cancellationToken) => GetAsync(request.IsParentOnly);

        public Task<List<CategoryDto>> Handle(GetAllAssignToMeCategorySearchQuery request, CancellationToken cancellationToken) => GetAsync(request.IsParentOnly);

        /// <summary>With parentOnly, only the shared folders whose parent is not shared too.</summary>
        private async Task<List<CategoryDto>> GetAsync(bool parentOnly)
        {
            // One timestamp is used for every time-bound check, so user and role permissions are
            // judged at the same instant.
            var now = DateTime.UtcNow;
            // This is not awaited and stays an IQueryable, so roleIds.Contains below becomes a
            // subquery rather than a separate round trip.
            var roleIds = _userRoleRepository.All.Where(c => c.UserId == _userInfoToken.Id).Select(c => c.RoleId);
            // A permission counts when it is not time-bound or when now lies between StartDate and
            // EndDate inclusive. Union removes duplicates, so a folder shared both directly and
            // through a role appears once.
            var ids = await _categoryUserPermissionRepository.All
                .Where(p => p.UserId == _userInfoToken.Id && (!p.IsTimeBound || (p.StartDate <= now && p.EndDate >= now))).Select(p => p.CategoryId)
                .Union(_categoryRolePermissionRepository.All
                .Where(p => roleIds.Contains(p.RoleId) && (!p.IsTimeBound || (p.StartDate <= now && p.EndDate >= now))).Select(p => p.CategoryId))
                .ToListAsync();
            // ids is a materialized list here, so Contains is sent as a list of values. Archived
            // or deleted folders are dropped even when shared.
            var categories = await _categoryRepository.All.Where(c => ids.Contains(c.Id) && !c.IsArchive && !c.IsDeleted).OrderBy(c => c.Name).ToListAsync();
            if (parentOnly)
            {
                // This filter runs in memory after the sort. For example, with folder A shared and
                // its child B also shared, only A is returned; B is kept when A is not shared.
                categories = categories.Where(c => c.ParentId == null || !ids.Contains(c.ParentId.Value)).ToList();
            }
            return _mapper.Map<List<CategoryDto>>(categories);
        }
    }

    /// <summary>Every folder that documents can be listed under: neither archived nor deleted.</summary>
    public class GetCategoriesForListDocumentCommandHandler : IRequestHandler<GetCategoriesForListDocumentCommand, List<CategoryDto>>
    {
        private readonly ICategoryRepository _categoryRepository;
        private readonly IMapper _mapper;

        public GetCategoriesForListDocumentCommandHandler(ICategoryRepository categoryRepository, IMapper mapper)
        {
            _categoryRepository = categoryRepository;
            _mapper = mapper;
        }

        public async Task<List<CategoryDto>> Handle(GetCategoriesForListDocumentCommand request, CancellationToken cancellationToken) =>
            _mapper.Map<List<CategoryDto>>(await _categoryRepository.All.Where(c => !c.IsArchive && !c.IsDeleted).OrderBy(c => c.Name).ToListAsync(cancellationToken));
    }

    /// <summary>How many documents, neither archived nor deleted, each folder holds.</summary>
    public class GetDocumentsByCategoryQueryHandler : IRequestHandler<GetDocumentsByCategoryQuery, List<DocumentByCategory>>
    {
        private readonly IDocumentRepository _documentRepository;

        public GetDocumentsByCategoryQueryHandler(IDocumentRepository documentRepository)
        {
            _documentRepository = documentRepository;
        }

        /// <summary>
        /// Grouping by CategoryId and the category's Name lets the database return the name with
        /// each count. A folder with no qualifying document produces no row at all, not a zero
        /// count.
        /// </summary>
        public async Task<List<DocumentByCategory>> Handle(GetDocumentsByCategoryQuery request, CancellationToken cancellationToken) =>
            await _documentRepository.All.Where(c => !c.IsDeleted && !c.IsArchive)
                .GroupBy(c => new { c.CategoryId, c.Category.Name })
                .Select(g => new DocumentByCategory { CategoryId = g.Key.CategoryId, CategoryName = g.Key.Name, DocumentCount = g.Count() })
                .ToListAsync(cancellationToken);
    }

    /// <summary>Whether the folder is shared with the caller or one of the caller's roles.</summary>
    public class CheckShareUserByCategoryCommandHandler : IRequestHandler<CheckShareUserByCategoryCommand, ServiceResponse<bool>>
    {
        private readonly ICategoryUserPermissionRepository _categoryUserPermissionRepository;
        private readonly ICategoryRolePermissionRepository _categoryRolePermissionRepository;
        private readonly IUserRoleRepository _userRoleRepository;
        private readonly UserInfoToken _userInfoToken;

        public CheckShareUserByCategoryCommandHandler(ICategoryUserPermissionRepository categoryUserPermissionRepository, ICategoryRolePermissionRepository categoryRolePermissionRepository,
            IUserRoleRepository userRoleRepository, UserInfoToken userInfoToken)
        {
            _categoryUserPermissionRepository = categoryUserPermissionRepository;
            _categoryRolePermissionRepository = categoryRolePermissionRepository;
            _userRoleRepository = userRoleRepository;
            _userInfoToken = userInfoToken;
        }

        public async Task<ServiceResponse<bool>> Handle(CheckShareUserByCategoryCommand request, CancellationToken cancellationToken)
        {
            // This stays a query, as in the assign-to-me handler, so the role test runs as a
            // subquery.
            var roleIds = _userRoleRepository.All.Where(c => c.UserId == _userInfoToken.Id).Select(c => c.RoleId);
            // The role query runs only when no direct user permission exists, because ||
            // short-circuits the awaited calls. Permission dates are not part of this test, so any
            // permission row for the folder counts.
            var shared = await _categoryUserPermissionRepository.All.AnyAsync(p => p.CategoryId == request.CategoryId && p.UserId == _userInfoToken.Id, cancellationToken)
                || await _categoryRolePermissionRepository.All.AnyAsync(p => p.CategoryId == request.CategoryId && roleIds.Contains(p.RoleId), cancellationToken);
            return ServiceResponse<bool>.ReturnResultWith200(shared);
        }
    }
}
