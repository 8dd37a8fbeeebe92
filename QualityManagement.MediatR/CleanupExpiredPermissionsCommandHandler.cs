/*
 * Removes every time-bound permission whose end date has passed, in four passes: document user,
 * document role, category user and category role permissions. Each pass writes one audit-trail
 * entry for each removed permission and adds the category it touches to a shared list of category
 * ids. Audit entries and removals are staged through the repositories and committed by one
 * unit-of-work save. Only when that save reports success does the document repository refresh
 * document sharing flags for the collected categories. Any exception is logged and makes the
 * result false.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{

    public class CleanupExpiredPermissionsCommandHandler : IRequestHandler<CleanupExpiredPermissionsCommand, bool>
    {
        private IDocumentUserPermissionRepository _documentUserPermissionRepository;
        private IDocumentRolePermissionRepository _documentRolePermissionRepository;
        private ICategoryUserPermissionRepository _categoryUserPermissionRepository;
        private ICategoryRolePermissionRepository _categoryRolePermissionRepository;
        private IDocumentRepository _documentRepository;
        private IDocumentAuditTrailRepository _documentAuditTrailRepository;
        private readonly ILogger<CleanupExpiredPermissionsCommandHandler> _logger;
        private readonly IUnitOfWork<QMSDbContext> _uow;

        public CleanupExpiredPermissionsCommandHandler(
            IDocumentUserPermissionRepository _documentUserPermissionRepository,
            IDocumentRolePermissionRepository _documentRolePermissionRepository,
            ICategoryUserPermissionRepository _categoryUserPermissionRepository,
               ICategoryRolePermissionRepository _categoryRolePermissionRepository,
              IDocumentRepository _documentRepository,
            IDocumentAuditTrailRepository _documentAuditTrailRepository,
            ILogger<CleanupExpiredPermissionsCommandHandler> _logger,
             IUnitOfWork<QMSDbContext> _uow
         )
        {
            this._documentUserPermissionRepository = _documentUserPermissionRepository;
            this._documentRolePermissionRepository = _documentRolePermissionRepository;
            this._categoryUserPermissionRepository = _categoryUserPermissionRepository;
            this._categoryRolePermissionRepository = _categoryRolePermissionRepository;
            this._documentRepository = _documentRepository;
            this._documentAuditTrailRepository = _documentAuditTrailRepository;
            this._logger = _logger;
            this._uow = _uow;
        }



        public async Task<bool> Handle(CleanupExpiredPermissionsCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Captured once so all four queries use the same cutoff. The test EndDate < now is
                // strict, so a permission ending exactly at this instant is kept.
                var now = DateTime.UtcNow;
                // Shared across all four passes, and each category id is added at most once. For
                // example, two expired document permissions in category A plus one expired
                // category-level permission on A leave A in the list a single time.
                List<Guid> affectedCategoryIds = new List<Guid>();
                /*****************User permission flow at document level*******************************/
                var docUserExpiredPermissions = await _documentUserPermissionRepository.All.Include(c => c.Document).Where(p => p.IsTimeBound && p.EndDate < now).ToListAsync();
                // The query above includes Document because a document-level permission's category
                // is read through that navigation.
                if (docUserExpiredPermissions.Count() > 0)
                {
                    docUserExpiredPermissions.ForEach(userPermission =>
                    {
                        if (affectedCategoryIds.Any(c => c == userPermission.Document.CategoryId) == false)
                            affectedCategoryIds.Add(userPermission.Document.CategoryId);

                        // The audit entry names the document and the user who lost access, and
                        // reuses the permission's CreatedBy as its author. CreatedDate is read
                        // fresh for each entry rather than taken from now.
                        _documentAuditTrailRepository.Add(new DocumentAuditTrail()
                        {
                            DocumentId = userPermission.DocumentId,
                            CreatedBy = userPermission.CreatedBy,
                            CreatedDate = DateTime.UtcNow,
                            OperationName = DocumentOperation.Expire,
                            AssignToUserId = userPermission.UserId
                        });
                        // The Document navigation is needed only for its CategoryId. It is cleared
                        // once read, before the permission is passed to RemoveRange.
                        userPermission.Document = null;
                    });
                    if (docUserExpiredPermissions.Count() > 0)
                        _documentUserPermissionRepository.RemoveRange(docUserExpiredPermissions);
                }

                /*******************Role permission flow at document level*******************************/
                var docRoleExpiredPermissions = await _documentRolePermissionRepository.All.Include(c => c.Document).Where(p => p.IsTimeBound && p.EndDate < now).ToListAsync();
                if (docRoleExpiredPermissions.Count() > 0)
                {
                    docRoleExpiredPermissions.ForEach(rolePermission =>
                    {
                        if (affectedCategoryIds.Any(c => c == rolePermission.Document.CategoryId) == false)
                            affectedCategoryIds.Add(rolePermission.Document.CategoryId);

                        // Same shape as the user entry, but the role is recorded in AssignToRoleId
                        // instead of AssignToUserId.
                        _documentAuditTrailRepository.Add(new DocumentAuditTrail()
                        {
                            DocumentId = rolePermission.DocumentId,
                            CreatedBy = rolePermission.CreatedBy,
                            CreatedDate = DateTime.UtcNow,
                            OperationName = DocumentOperation.Expire,
                            AssignToRoleId = rolePermission.RoleId
                        });
                        rolePermission.Document = null;
                    });
                    if (docRoleExpiredPermissions.Count() > 0)
                        _documentRolePermissionRepository.RemoveRange(docRoleExpiredPermissions);
                }

                /***************User permission flow at category level*******************************/
                var userExpiredCategoryPermissions = await _categoryUserPermissionRepository.All.Where(p => p.IsTimeBound && p.EndDate < now).ToListAsync();
                // Category-level permissions carry CategoryId directly, so this pass needs no
                // Include.
                if (userExpiredCategoryPermissions.Count() > 0)
                {
                    userExpiredCategoryPermissions.ForEach(categoryUserPermission =>
                    {
                        if (affectedCategoryIds.Any(c => c == categoryUserPermission.CategoryId) == false)
                            affectedCategoryIds.Add(categoryUserPermission.CategoryId);
                        // Category entries set CategoryId rather than DocumentId and use the
                        // CategoryExpire operation, which separates them from document-level
                        // expiry entries.
                        _documentAuditTrailRepository.Add(new DocumentAuditTrail()
                        {
                            CategoryId = categoryUserPermission.CategoryId,
                            CreatedBy = categoryUserPermission.CreatedBy,
                            CreatedDate = DateTime.UtcNow,
                            OperationName = DocumentOperation.CategoryExpire,
                            AssignToUserId = categoryUserPermission.UserId
                        });
                    });

                    if (userExpiredCategoryPermissions.Count() > 0)
                        _categoryUserPermissionRepository.RemoveRange(userExpiredCategoryPermissions);
                }

                /***************Role permission flow at category level*******************************/
                var roleExpiredCategoryPermissions = await _categoryRolePermissionRepository.All.Where(p => p.IsTimeBound && p.EndDate < now).ToListAsync();
                if (roleExpiredCategoryPermissions.Count() > 0)
                {
                    roleExpiredCategoryPermissions.ForEach(categoryRolePermission =>
                    {
                        if (affectedCategoryIds.Any(c => c == categoryRolePermission.CategoryId) == false)
                            affectedCategoryIds.Add(categoryRolePermission.CategoryId);
                        // Role counterpart of the category user entry, recording RoleId instead of
                        // UserId.
                        _documentAuditTrailRepository.Add(new DocumentAuditTrail()
                        {
                            CategoryId = categoryRolePermission.CategoryId,
                            CreatedBy = categoryRolePermission.CreatedBy,
                            CreatedDate = DateTime.UtcNow,
                            OperationName = DocumentOperation.CategoryExpire,
                            AssignToRoleId = categoryRolePermission.RoleId
                        });
                    });

                    if (roleExpiredCategoryPermissions.Count() > 0)
                        _categoryRolePermissionRepository.RemoveRange(roleExpiredCategoryPermissions);
                }

                // Nothing is written until this single save, which follows all four passes. Any
                // result above -1 counts as success. Only then are sharing flags refreshed for the
                // collected categories, and the refresh runs even when that list is empty.
                if (await _uow.SaveAsync() > -1)
                {
                    await _documentRepository.UpdateDocumentSharingFlagAsync(affectedCategoryIds);
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                // If any query, staging call or the save throws, the error is logged with its
                // message and false is returned. A throw before SaveAsync means the save is never
                // reached.
                _logger.LogError(ex, ex.Message);
                return false;
            }

            // Reached only after a successful save and sharing-flag update.
            return true;
        }
    }
}
