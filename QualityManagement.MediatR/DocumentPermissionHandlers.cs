/*
 * Handles document sharing: granting documents to users or roles, revoking a role's grant, listing
 * who a document or its folder is shared with, and returning one stored chunk of a document
 * version. The add handlers map the incoming list to entities, stamp the creator and time, and
 * queue one audit entry per grant. They then flag the affected documents as shared through
 * DocumentPermissionHelper and commit everything with one SaveAsync. The two read handlers share
 * GetPermissionsAsync, which merges user and role grants into one list. The chunk handler resolves
 * the chunk's version, document and storage setting before downloading the bytes.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>Shares documents with users; each share is recorded in the audit trail and the documents become shared.</summary>
    public class AddDocumentUserPermissionCommandHandler : IRequestHandler<AddDocumentUserPermissionCommand, DocumentUserPermissionDto>
    {
        private readonly IDocumentUserPermissionRepository _documentUserPermissionRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly IDocumentAuditTrailRepository _documentAuditTrailRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IMapper _mapper;
        /// <summary>
        /// Supplies the acting user's id, which is stamped on each grant as CreatedBy and on each
        /// audit entry.
        /// </summary>
        private readonly UserInfoToken _userInfoToken;

        public AddDocumentUserPermissionCommandHandler(IDocumentUserPermissionRepository documentUserPermissionRepository, IDocumentRepository documentRepository,
            IDocumentAuditTrailRepository documentAuditTrailRepository, IUnitOfWork<QMSDbContext> uow, IMapper mapper, UserInfoToken userInfoToken)
        {
            _documentUserPermissionRepository = documentUserPermissionRepository;
            _documentRepository = documentRepository;
            _documentAuditTrailRepository = documentAuditTrailRepository;
            _uow = uow;
            _mapper = mapper;
            _userInfoToken = userInfoToken;
        }

        public async Task<DocumentUserPermissionDto> Handle(AddDocumentUserPermissionCommand request, CancellationToken cancellationToken)
        {
            // A null list is replaced by an empty one, so the mapping and the loop below never see
            // null; each mapped DocumentUserPermission becomes one new row.
            var permissions = _mapper.Map<List<DocumentUserPermission>>(request.DocumentUserPermissions ?? []);
            foreach (var permission in permissions)
            {
                permission.CreatedBy = _userInfoToken.Id;
                permission.CreatedDate = DateTime.UtcNow;
                // One audit entry per grant records the document and the user it was shared with;
                // two grants of the same document give two entries.
                _documentAuditTrailRepository.Add(new DocumentAuditTrail { DocumentId = permission.DocumentId, AssignToUserId = permission.UserId, OperationName = DocumentOperation.Add_Permission, CreatedBy = _userInfoToken.Id, CreatedDate = DateTime.UtcNow });
            }
            _documentUserPermissionRepository.AddRange(permissions);
            // This runs before SaveAsync, so the shared flags set on the found documents are
            // committed in the same save as the grants and the audit rows.
            await DocumentPermissionHelper.MarkSharedAsync(_documentRepository, permissions.Select(c => c.DocumentId));
            // Zero or fewer saved rows is reported as 500 inside the DTO rather than as an
            // exception.
            if (await _uow.SaveAsync() <= 0)
            {
                return new DocumentUserPermissionDto { StatusCode = 500, Messages = ["An unexpected fault happened. Try again later."] };
            }
            // On success only the status code is set; the new grants are not returned.
            return new DocumentUserPermissionDto { StatusCode = 200 };
        }
    }

    /// <summary>Shares documents with roles; as AddDocumentUserPermissionCommandHandler.</summary>
    public class AddDocumentRolePermissionCommandHandler : IRequestHandler<AddDocumentRolePermissionCommand, DocumentRolePermissionDto>
    {
        private readonly IDocumentRolePermissionRepository _documentRolePermissionRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly IDocumentAuditTrailRepository _documentAuditTrailRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IMapper _mapper;
        private readonly UserInfoToken _userInfoToken;

        public AddDocumentRolePermissionCommandHandler(IDocumentRolePermissionRepository documentRolePermissionRepository, IDocumentRepository documentRepository,
            IDocumentAuditTrailRepository documentAuditTrailRepository, IUnitOfWork<QMSDbContext> uow, IMapper mapper, UserInfoToken userInfoToken)
        {
            _documentRolePermissionRepository = documentRolePermissionRepository;
            _documentRepository = documentRepository;
            _documentAuditTrailRepository = documentAuditTrailRepository;
            _uow = uow;
            _mapper = mapper;
            _userInfoToken = userInfoToken;
        }

        public async Task<DocumentRolePermissionDto> Handle(AddDocumentRolePermissionCommand request, CancellationToken cancellationToken)
        {
            var permissions = _mapper.Map<List<DocumentRolePermission>>(request.DocumentRolePermissions ?? []);
            foreach (var permission in permissions)
            {
                permission.CreatedBy = _userInfoToken.Id;
                permission.CreatedDate = DateTime.UtcNow;
                // The audit entry fills AssignToRoleId and leaves AssignToUserId unset.
                _documentAuditTrailRepository.Add(new DocumentAuditTrail { DocumentId = permission.DocumentId, AssignToRoleId = permission.RoleId, OperationName = DocumentOperation.Add_Permission, CreatedBy = _userInfoToken.Id, CreatedDate = DateTime.UtcNow });
            }
            _documentRolePermissionRepository.AddRange(permissions);
            await DocumentPermissionHelper.MarkSharedAsync(_documentRepository, permissions.Select(c => c.DocumentId));
            if (await _uow.SaveAsync() <= 0)
            {
                return new DocumentRolePermissionDto { StatusCode = 500, Messages = ["An unexpected fault happened. Try again later."] };
            }
            return new DocumentRolePermissionDto { StatusCode = 200 };
        }
    }

    /// <summary>Removes a role's share of a document; the document stays shared only while other shares are left.</summary>
    public class DeleteDocumentRolePermissionCommandHandler : IRequestHandler<DeleteDocumentRolePermissionCommand, DocumentRolePermissionDto>
    {
        private readonly IDocumentRolePermissionRepository _documentRolePermissionRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly IDocumentAuditTrailRepository _documentAuditTrailRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IMapper _mapper;
        private readonly UserInfoToken _userInfoToken;

        public DeleteDocumentRolePermissionCommandHandler(IDocumentRolePermissionRepository documentRolePermissionRepository, IDocumentRepository documentRepository,
            IDocumentAuditTrailRepository documentAuditTrailRepository, IUnitOfWork<QMSDbContext> uow, IMapper mapper, UserInfoToken userInfoToken)
        {
            _documentRolePermissionRepository = documentRolePermissionRepository;
            _documentRepository = documentRepository;
            _documentAuditTrailRepository = documentAuditTrailRepository;
            _uow = uow;
            _mapper = mapper;
            _userInfoToken = userInfoToken;
        }

        public async Task<DocumentRolePermissionDto> Handle(DeleteDocumentRolePermissionCommand request, CancellationToken cancellationToken)
        {
            // The id is the grant's own key, not a document or role id; an unknown id returns 404
            // with nothing changed.
            var permission = await _documentRolePermissionRepository.FindAsync(request.Id);
            if (permission == null)
            {
                return new DocumentRolePermissionDto { StatusCode = 404, Messages = ["Not Found"] };
            }
            _documentRolePermissionRepository.Remove(permission);
            // The removal and its Remove_Permission audit entry are committed by the same
            // SaveAsync below.
            _documentAuditTrailRepository.Add(new DocumentAuditTrail { DocumentId = permission.DocumentId, AssignToRoleId = permission.RoleId, OperationName = DocumentOperation.Remove_Permission, CreatedBy = _userInfoToken.Id, CreatedDate = DateTime.UtcNow });
            if (await _uow.SaveAsync() <= 0)
            {
                return new DocumentRolePermissionDto { StatusCode = 500, Messages = ["An unexpected fault happened. Try again later."] };
            }
            // The sharing flag is recomputed only after the save succeeded, so a failed save
            // leaves the flag as it was.
            var document = await _documentRepository.FindAsync(permission.DocumentId);
            await _documentRepository.UpdateDocumentSharingFlagAsync([document.CategoryId]);
            // The response is built from the removed grant, so the caller receives the data of the
            // share just deleted, with status 200.
            var result = _mapper.Map<DocumentRolePermissionDto>(permission);
            result.StatusCode = 200;
            return result;
        }
    }

    /// <summary>The users and roles that a document is shared with, by name.</summary>
    public class GetDocumentPermissionQueryHandler : IRequestHandler<GetDocumentPermissionQuery, List<DocumentPermissionDto>>
    {
        private readonly IUnitOfWork<QMSDbContext> _uow;

        public GetDocumentPermissionQueryHandler(IUnitOfWork<QMSDbContext> uow)
        {
            _uow = uow;
        }

        /// <summary>
        /// Passing a null category id selects the document's own grants rather than its folder's.
        /// </summary>
        public Task<List<DocumentPermissionDto>> Handle(GetDocumentPermissionQuery request, CancellationToken cancellationToken) =>
            DocumentPermissionHelper.GetPermissionsAsync(_uow.Context, request.DocumentId, null);
    }

    /// <summary>The users and roles that a document and its folder are shared with.</summary>
    public class GetSharePermissionQueryHandler : IRequestHandler<GetSharePermissionQuery, SharePermissionDto>
    {
        private readonly IUnitOfWork<QMSDbContext> _uow;

        public GetSharePermissionQueryHandler(IUnitOfWork<QMSDbContext> uow)
        {
            _uow = uow;
        }

        /// <summary>
        /// The two lookups are awaited one after the other on the same context, because a DbContext
        /// does not allow overlapping operations; the document list is built first, then the folder
        /// list.
        /// </summary>
        public async Task<SharePermissionDto> Handle(GetSharePermissionQuery request, CancellationToken cancellationToken) => new SharePermissionDto
        {
            DocumentPermissions = await DocumentPermissionHelper.GetPermissionsAsync(_uow.Context, request.DocumentId, null),
            CategoryPermissions = await DocumentPermissionHelper.GetPermissionsAsync(_uow.Context, null, request.CategoryId)
        };
    }

    /// <summary>
    /// Shared by the handlers above: one method flags documents as shared, and the other reads
    /// grant rows into DocumentPermissionDto lists.
    /// </summary>
    internal static class DocumentPermissionHelper
    {
        /// <summary>
        /// Sets IsShared on each found document without calling Update or saving, so the change
        /// relies on change tracking and on the caller's later SaveAsync; ids with no document are
        /// skipped.
        /// </summary>
        public static async Task MarkSharedAsync(IDocumentRepository documentRepository, IEnumerable<Guid> documentIds)
        {
            // Distinct avoids repeated lookups: three grants on two documents give two FindAsync
            // calls.
            foreach (var id in documentIds.Distinct())
            {
                var document = await documentRepository.FindAsync(id);
                if (document != null)
                {
                    document.IsShared = true;
                }
            }
        }

        /// <summary>The shares of a document, or of a folder when documentId is null.</summary>
        public static async Task<List<DocumentPermissionDto>> GetPermissionsAsync(QMSDbContext context, Guid? documentId, Guid? categoryId)
        {
            // Both branches project to the same anonymous shape, so the conditional yields one
            // query type; a document id selects document grants, otherwise the folder's grants are
            // read.
            var users = documentId.HasValue
                ? context.DocumentUserPermissions.Where(p => p.DocumentId == documentId).Select(p => new { p.Id, p.UserId, p.IsTimeBound, p.StartDate, p.EndDate, p.IsAllowDownload })
                : context.CategoryUserPermissions.Where(p => p.CategoryId == categoryId).Select(p => new { p.Id, p.UserId, p.IsTimeBound, p.StartDate, p.EndDate, p.IsAllowDownload });
            var roles = documentId.HasValue
                ? context.DocumentRolePermissions.Where(p => p.DocumentId == documentId).Select(p => new { p.Id, p.RoleId, p.IsTimeBound, p.StartDate, p.EndDate, p.IsAllowDownload })
                : context.CategoryRolePermissions.Where(p => p.CategoryId == categoryId).Select(p => new { p.Id, p.RoleId, p.IsTimeBound, p.StartDate, p.EndDate, p.IsAllowDownload });
            // This is an inner join with Users, so a grant whose user row is missing is left out
            // of the result; the name is the first and last name with a single space between them.
            var result = await users.Join(context.Users, p => p.UserId, u => u.Id, (p, u) => new DocumentPermissionDto
            {
                Id = p.Id, Type = "User", UserId = p.UserId, Name = u.FirstName + " " + u.LastName,
                IsTimeBound = p.IsTimeBound, StartDate = p.StartDate, EndDate = p.EndDate, IsAllowDownload = p.IsAllowDownload
            }).ToListAsync();
            // Role grants are joined with Roles the same way and appended after the user grants,
            // so users always come first in the list; Type tells the two kinds apart.
            result.AddRange(await roles.Join(context.Roles, p => p.RoleId, r => r.Id, (p, r) => new DocumentPermissionDto
            {
                Id = p.Id, Type = "Role", RoleId = p.RoleId, Name = r.Name,
                IsTimeBound = p.IsTimeBound, StartDate = p.StartDate, EndDate = p.EndDate, IsAllowDownload = p.IsAllowDownload
            }).ToListAsync());
            return result;
        }
    }

    /// <summary>One stored chunk of a document version, its bytes as Base64.</summary>
    public class GetDocumentChunkCommandHandler : IRequestHandler<GetDocumentChunkCommand, ServiceResponse<DocumentChunkDownload>>
    {
        private readonly IDocumentChunkRepository _documentChunkRepository;
        private readonly IDocumentVersionRepository _documentVersionRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly IStorageSettingRepository _storageSettingRepository;
        private readonly StorageServiceFactory _storageServiceFactory;

        public GetDocumentChunkCommandHandler(IDocumentChunkRepository documentChunkRepository, IDocumentVersionRepository documentVersionRepository, IDocumentRepository documentRepository,
            IStorageSettingRepository storageSettingRepository, StorageServiceFactory storageServiceFactory)
        {
            _documentChunkRepository = documentChunkRepository;
            _documentVersionRepository = documentVersionRepository;
            _documentRepository = documentRepository;
            _storageSettingRepository = storageSettingRepository;
            _storageServiceFactory = storageServiceFactory;
        }

        public async Task<ServiceResponse<DocumentChunkDownload>> Handle(GetDocumentChunkCommand request, CancellationToken cancellationToken)
        {
            // A chunk is identified by its version id plus its index; if several rows match, the
            // first is taken.
            var chunk = await _documentChunkRepository.All.FirstOrDefaultAsync(c => c.DocumentVersionId == request.DocumentVersionId && c.ChunkIndex == request.ChunkIndex, cancellationToken);
            if (chunk == null)
            {
                return ServiceResponse<DocumentChunkDownload>.Return404("Chunk is not found.");
            }
            var version = await _documentVersionRepository.FindAsync(chunk.DocumentVersionId);
            var document = await _documentRepository.FindAsync(version.DocumentId);
            // The storage setting comes from the document, and its StorageType selects which
            // storage service downloads the chunk.
            var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(document.StorageSettingId);
            // The chunk's Url is the stored path; the document's Key and IV are handed to the
            // storage service along with the setting's JsonValue.
            var file = await _storageServiceFactory.GetStorageService(storageSetting.StorageType).DownloadFileAsync(chunk.Url, storageSetting.JsonValue, document.Key, document.IV);
            // A null byte array means the download failed, and the storage service's ErrorMessage
            // is passed on as the 404 message.
            if (file.FileBytes == null)
            {
                return ServiceResponse<DocumentChunkDownload>.Return404(file.ErrorMessage);
            }
            return ServiceResponse<DocumentChunkDownload>.ReturnResultWith200(new DocumentChunkDownload
            {
                Data = Convert.ToBase64String(file.FileBytes),
                ContentType = FileHelper.GetMimeTypeByExtension(version.Extension),
                FileName = chunk.Url,
                ChunkIndex = chunk.ChunkIndex
            });
        }
    }
}
