/*
 * Creates a folder (a Category entity) and records it as assigned to the calling user. Handle
 * first rejects a name already used under the same parent, then maps the request to a new Category
 * and queues audit-trail rows. For a subfolder it copies the parent's user and role permissions
 * onto the new folder; for a top-level folder it grants the caller a user permission instead. All
 * queued changes are committed by one unit-of-work save. SignalR notifications are sent only after
 * that save succeeds, and any failure while sending them is logged without changing the returned
 * DTO.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Repository;
using QualityManagement.Helper;

namespace QualityManagement.MediatR
{
    public class AddCategoryAssignToMeCommandHandler : IRequestHandler<AddCategoryAssignToMeCommand, CategoryDto>
    {
        ICategoryRepository _categoryRepository;
        IUnitOfWork<QMSDbContext> _uow;
        IMapper _mapper;
        /// <summary>
        /// Holds the current caller; its Id fills CreatedBy and AssignToUserId on audit rows, the
        /// top-level permission's UserId, and the lookup of the caller's SignalR connection.
        /// </summary>
        UserInfoToken userInfo;
        ILogger<AddCategoryCommandHandler> _logger;
        ICategoryUserPermissionRepository _categoryUserPermissionRepository;
        ICategoryRolePermissionRepository _categoryRolePermissionRepository;
        IHubContext<UserHub, IHubClient> _hubContext;
        IDocumentAuditTrailRepository _documentAuditTrailRepository;
        IConnectionMappingRepository _connectionMappingRepository;

        public AddCategoryAssignToMeCommandHandler(ICategoryRepository _categoryRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, UserInfoToken userInfo, ILogger<AddCategoryCommandHandler> _logger, ICategoryUserPermissionRepository categoryUserPermissionRepository,
            ICategoryRolePermissionRepository categoryRolePermissionRepository, IHubContext<UserHub, IHubClient> hubContext, IDocumentAuditTrailRepository documentAuditTrailRepository, IConnectionMappingRepository connectionMappingRepository)
        {
            this._categoryRepository = _categoryRepository;
            this._uow = _uow;
            this._mapper = _mapper;
            this.userInfo = userInfo;
            this._logger = _logger;
            _categoryUserPermissionRepository = categoryUserPermissionRepository;
            _categoryRolePermissionRepository = categoryRolePermissionRepository;
            _hubContext = hubContext;
            _documentAuditTrailRepository = documentAuditTrailRepository;
            _connectionMappingRepository = connectionMappingRepository;
        }
        /// <summary>
        /// Returns a CategoryDto carrying StatusCode 409 or 500 and a message on failure, and
        /// otherwise the mapped new entity; the failure DTOs are returned, not thrown.
        /// </summary>
        public async Task<CategoryDto> Handle(AddCategoryAssignToMeCommand request, CancellationToken cancellationToken)
        {
            // A name counts as a duplicate only among folders with the same ParentId, so the same
            // name may appear under different parents.
            if(await _categoryRepository.FindBy(c => c.Name == request.Name && c.ParentId == request.ParentId).FirstOrDefaultAsync() != null)
            {
                _logger.LogError("Category name already exist.");
                var reResult = new CategoryDto();
                reResult.StatusCode = 409;
                reResult.Messages = new List<string>() { "Category name already exist." };
                return reResult;
            }

            // The Id is set before Add so that the permission and audit rows built below can
            // reference the folder before anything is saved.
            var entity = _mapper.Map<Data.Entities.Category>(request);
            entity.Id = Guid.NewGuid();
            _categoryRepository.Add(entity);

            var activity = new DocumentAuditTrail()
            {
                CategoryId = entity.Id,
                CreatedBy = userInfo.Id,
                CreatedDate = DateTime.UtcNow,
                OperationName = DocumentOperation.CreateFolder
            };
            _documentAuditTrailRepository.Add(activity);

            // This Assign row for the caller is queued whether or not the folder has a parent.
            var activityAdd = new DocumentAuditTrail()
            {
                CategoryId = entity.Id,
                CreatedBy = userInfo.Id,
                CreatedDate = DateTime.UtcNow,
                OperationName = DocumentOperation.Assign,
                AssignToUserId = userInfo.Id
            };
            _documentAuditTrailRepository.Add(activityAdd);

            // Inherit the parent folders permissions
            if (request.ParentId != null)
            {
                // Only permissions held directly on the parent folder are read; they are
                // materialised so new rows can be built from them.
                var parentUserPermissions = await _categoryUserPermissionRepository.All.Where(c => c.CategoryId == request.ParentId).ToListAsync();
                var parentRolePermissions = await _categoryRolePermissionRepository.All.Where(c => c.CategoryId == request.ParentId).ToListAsync();

                if (parentUserPermissions.Count > 0)
                {
                    List<CategoryUserPermission> userPermissionToAdd = [];
                    foreach (var perm in parentUserPermissions)
                    {
                        // ParentId points to the permission where inheritance began: a parent
                        // permission P1 with no ParentId yields a copy whose ParentId is P1.Id,
                        // and copying that copy again still yields P1.Id. Dates and flags are
                        // copied unchanged.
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

                        // One Assign audit row is queued for each inherited user permission,
                        // naming the user it grants.
                        var activityAddUser = new DocumentAuditTrail()
                        {
                            CategoryId = entity.Id,
                            CreatedBy = userInfo.Id,
                            CreatedDate = DateTime.UtcNow,
                            OperationName = DocumentOperation.Assign,
                            AssignToUserId = perm.UserId
                        };
                        _documentAuditTrailRepository.Add(activityAddUser);
                    }
                    // The copies are queued together and only written by the single save further
                    // down.
                    _categoryUserPermissionRepository.AddRange(userPermissionToAdd);
                }

                if (parentRolePermissions.Count > 0)
                {
                    List<CategoryRolePermission> rolePermissionToAdd = [];
                    foreach (var perm in parentRolePermissions)
                    {
                        // Role permissions follow the same ParentId rule as user permissions, so
                        // every copy links back to the first permission in the chain.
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

                        // One Assign audit row is queued for each inherited role permission,
                        // naming the role.
                        var activityAddRole = new DocumentAuditTrail()
                        {
                            CategoryId = entity.Id,
                            CreatedBy = userInfo.Id,
                            CreatedDate = DateTime.UtcNow,
                            OperationName = DocumentOperation.Assign,
                            AssignToRoleId = perm.RoleId
                        };
                        _documentAuditTrailRepository.Add(activityAddRole);
                    }
                    _categoryRolePermissionRepository.AddRange(rolePermissionToAdd);
                }
            }
            else
            {
                // A top-level folder has nothing to inherit, so the caller alone receives access,
                // with no time bound and with downloads not allowed.
                var userPermission = new CategoryUserPermission()
                {
                    Id = Guid.NewGuid(),
                    CategoryId = entity.Id,
                    UserId = userInfo.Id,
                    ParentId = null,
                    StartDate = null,
                    EndDate = null,
                    IsTimeBound = false,
                    IsAllowDownload = false
                };
                _categoryUserPermissionRepository.Add(userPermission);

                var activityAddUser = new DocumentAuditTrail()
                {
                    CategoryId = entity.Id,
                    CreatedBy = userInfo.Id,
                    CreatedDate = DateTime.UtcNow,
                    OperationName = DocumentOperation.Assign,
                    AssignToUserId = userInfo.Id
                };
                _documentAuditTrailRepository.Add(activityAddUser);
            }

            // One save commits the category, permissions and audit rows together; a result of -1
            // or lower returns a 500 DTO and no notifications are sent.
            if (await _uow.SaveAsync() <= -1)
            {
                var reResult = new CategoryDto();
                reResult.StatusCode = 500;
                reResult.Messages = new List<string>() { "An unexpected fault happened. Try again later." };
                return reResult;
            }

            try
            {
                // Notifications are sent only when the connection mapping lists at least one user
                // other than the caller.
                if (_connectionMappingRepository.GetAllUsersExceptThis(new SignlarUser { Id = userInfo.Id.ToString() }).Count() > 0)
                {
                    // If the caller's connection is known it is excluded from the SharedFolder and
                    // AddedNewFolder broadcasts; otherwise they go to every client.
                    var userSignInfo = _connectionMappingRepository.GetUserInfoById(userInfo.Id);
                    if (userSignInfo != null)
                    {
                        await _hubContext.Clients.AllExcept(new List<string> { userSignInfo.ConnectionId }).SharedFolder(entity.ParentId);
                    }
                    else
                    {
                        await _hubContext.Clients.All.SharedFolder(entity.ParentId);
                    }
                    // AddEditFolder goes to every client, the caller included, carrying the
                    // parent's Id, which is null for a top-level folder.
                    await _hubContext.Clients.All.AddEditFolder(entity.ParentId);
                    if (userSignInfo != null)
                    {
                        await _hubContext.Clients.AllExcept(new List<string> { userSignInfo.ConnectionId }).AddedNewFolder(entity.Id);
                    }
                    else
                    {
                        await _hubContext.Clients.All.AddedNewFolder(entity.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "SignalR Error");
            }

            // Maps the entity as it was built here, including the Id generated above.
            return _mapper.Map<CategoryDto>(entity);
        }
    }
}
