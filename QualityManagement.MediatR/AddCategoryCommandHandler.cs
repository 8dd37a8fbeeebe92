/*
 * Creates a folder (a Category entity) from an AddCategoryCommand. Handle refuses a name already
 * present under the same parent, then maps the request to a new Category with a fresh Id. For a
 * subfolder it copies every user and role permission held on the parent; a top-level folder gets
 * no permission rows. One CreateFolder audit row is queued, everything is committed by a single
 * unit-of-work save, and SignalR notifications follow only after a successful save, with their
 * failures logged rather than returned.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Repository;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class AddCategoryCommandHandler : IRequestHandler<AddCategoryCommand, CategoryDto>
    {
        ICategoryRepository _categoryRepository;
        IUnitOfWork<QMSDbContext> _uow;
        IMapper _mapper;
        ILogger<AddCategoryCommandHandler> _logger;
        ICategoryUserPermissionRepository _categoryUserPermissionRepository;
        ICategoryRolePermissionRepository _categoryRolePermissionRepository;
        IDocumentAuditTrailRepository _documentAuditTrailRepository;
        UserInfoToken userInfoToken;
        IHubContext<UserHub, IHubClient> _hubContext;
        IConnectionMappingRepository _connectionMappingRepository;

        public AddCategoryCommandHandler(ICategoryRepository _categoryRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, ILogger<AddCategoryCommandHandler> _logger, ICategoryUserPermissionRepository categoryUserPermissionRepository,
            ICategoryRolePermissionRepository categoryRolePermissionRepository, IDocumentAuditTrailRepository documentAuditTrailRepository, UserInfoToken userInfoToken, IHubContext<UserHub, IHubClient> hubContext, IConnectionMappingRepository connectionMappingRepository)
        {
            this._categoryRepository = _categoryRepository;
            this._uow = _uow;
            this._mapper = _mapper;
            this._logger = _logger;
            _categoryUserPermissionRepository = categoryUserPermissionRepository;
            _categoryRolePermissionRepository = categoryRolePermissionRepository;
            _documentAuditTrailRepository = documentAuditTrailRepository;
            this.userInfoToken = userInfoToken;
            _hubContext = hubContext;
            _connectionMappingRepository = connectionMappingRepository;
        }
        /// <summary>
        /// On failure it returns a CategoryDto with StatusCode 409 or 500 and one message, and
        /// otherwise the mapped new folder.
        /// </summary>
        public async Task<CategoryDto> Handle(AddCategoryCommand request, CancellationToken cancellationToken)
        {
            // Duplicates are detected by Name together with ParentId, so equal names under
            // different parents are accepted.
            if (await _categoryRepository.FindBy(c => c.Name == request.Name && c.ParentId == request.ParentId).FirstOrDefaultAsync() != null)
            {
                _logger.LogError("Folder name already exist.");
                var reResult = new CategoryDto();
                reResult.StatusCode = 409;
                reResult.Messages = new List<string>() { "Folder name already exist." };
                return reResult;
            }

            // The Id is generated here so the inherited permissions and the audit row can
            // reference the folder before the save.
            var entity = _mapper.Map<Data.Entities.Category>(request);
            entity.Id = Guid.NewGuid();
            _categoryRepository.Add(entity);

            // Inherit the parent folders permissions
            if (request.ParentId != null)
            {
                // Only permissions attached directly to the parent folder are read and then
                // copied.
                var parentUserPermissions = await _categoryUserPermissionRepository.All.Where(c => c.CategoryId == request.ParentId).ToListAsync();
                var parentRolePermissions = await _categoryRolePermissionRepository.All.Where(c => c.CategoryId == request.ParentId).ToListAsync();

                if (parentUserPermissions.Count > 0)
                {
                    List<CategoryUserPermission> userPermissionToAdd = [];
                    foreach (var perm in parentUserPermissions)
                    {
                        // ParentId records the permission where inheritance started: copying root
                        // permission P1 gives ParentId = P1.Id, and copying that copy again keeps
                        // P1.Id rather than the copy's own Id.
                        var newAssignment = new CategoryUserPermission()
                        {
                            Id = Guid.NewGuid(),
                            CategoryId = entity.Id,
                            UserId = perm.UserId,
                            ParentId = perm.ParentId == null ? perm.Id : perm.ParentId,
                            StartDate = perm.StartDate,
                            EndDate = perm.EndDate,
                            IsTimeBound = perm.IsTimeBound,
                            IsAllowDownload = perm.IsAllowDownload
                        };
                        userPermissionToAdd.Add(newAssignment);
                    }
                    _categoryUserPermissionRepository.AddRange(userPermissionToAdd);
                }

                if (parentRolePermissions.Count > 0)
                {
                    List<CategoryRolePermission> rolePermissionToAdd = [];
                    foreach (var perm in parentRolePermissions)
                    {
                        // Role permissions use the same ParentId rule, and their dates, time-bound
                        // flag and download flag are copied unchanged.
                        var newAssignment = new CategoryRolePermission()
                        {
                            Id = Guid.NewGuid(),
                            CategoryId = entity.Id,
                            RoleId = perm.RoleId,
                            ParentId = perm.ParentId == null ? perm.Id : perm.ParentId,
                            StartDate = perm.StartDate,
                            EndDate = perm.EndDate,
                            IsTimeBound = perm.IsTimeBound,
                            IsAllowDownload = perm.IsAllowDownload
                        };
                        rolePermissionToAdd.Add(newAssignment);
                    }
                    _categoryRolePermissionRepository.AddRange(rolePermissionToAdd);
                }
            }

            // Only the CreateFolder row is written; inherited permissions get no per-assignment
            // audit rows.
            var activity = new DocumentAuditTrail()
            {
                CategoryId = entity.Id,
                CreatedBy = userInfoToken.Id,
                CreatedDate = DateTime.UtcNow,
                OperationName = DocumentOperation.CreateFolder
            };
            _documentAuditTrailRepository.Add(activity);

            // A save result of -1 or lower returns a 500 DTO, and no notification is sent.
            if (await _uow.SaveAsync() <= -1)
            {
                var reResult = new CategoryDto();
                reResult.StatusCode = 500;
                reResult.Messages = new List<string>() { "An unexpected fault happened. Try again later." };
                return reResult;
            }

            try
            {
                // Broadcasting happens only when the connection mapping lists someone other than
                // the caller.
                if (_connectionMappingRepository.GetAllUsersExceptThis(new SignlarUser { Id = userInfoToken.Id.ToString() }).Count() > 0)
                {
                    // When the caller's connection is found, it is left out of AddedNewFolder and
                    // SendNotificationFolderChange; otherwise every client receives both.
                    var userSignInfo = _connectionMappingRepository.GetUserInfoById(userInfoToken.Id);
                    if(userSignInfo != null)
                    {
                        await _hubContext.Clients.AllExcept(new List<string> { userSignInfo.ConnectionId }).AddedNewFolder(entity.Id);
                        await _hubContext.Clients.AllExcept(new List<string> { userSignInfo.ConnectionId }).SendNotificationFolderChange(entity.ParentId);
                    }
                    else
                    {
                        await _hubContext.Clients.All.SendNotificationFolderChange(entity.ParentId);
                        await _hubContext.Clients.All.AddedNewFolder(entity.Id);                        
                    }
                    // AddEditFolder is sent to all clients, the caller included, with the parent's
                    // Id, which is null for a top-level folder.
                    await _hubContext.Clients.All.AddEditFolder(entity.ParentId);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "SignalR Error");
            }

            return _mapper.Map<CategoryDto>(entity);
        }
    }
}
