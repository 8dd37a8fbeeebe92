/*
 * Registers a document whose content will be uploaded in chunks, following the same steps as the
 * other chunk handler with two differences. A name already used in the same category is replaced
 * with the name returned by GetDocumentName instead of being rejected. IsShared is set whenever a
 * permission string parses, and category sharing is not consulted. The Document, its first
 * DocumentVersion, an optional self-assignment permission with its audit entry, and a
 * DocumentIndex row are added to their repositories and written by one unit-of-work save.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Domain;

namespace QualityManagement.MediatR
{
    internal class AddDocumentChunkWindowSharedCommandHandler : IRequestHandler<AddDocumentChunkWindowSharedCommand, ServiceResponse<DocumentDto>>
    {
        private readonly IDocumentRepository _documentRepository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IMapper _mapper;
        private readonly UserInfoToken _userInfo;
        private StorageServiceFactory _storeageServiceFactory;
        private readonly IStorageSettingRepository _storageSettingRepository;
        private readonly IDocumentIndexRepository _documentIndexRepository;
        private readonly IDocumentUserPermissionRepository _documentUserPermissionRepository;
        private readonly IDocumentAuditTrailRepository _documentAuditTrailRepository;
        private readonly IDocumentVersionRepository _documentVersionRepository;
        public AddDocumentChunkWindowSharedCommandHandler(IDocumentRepository _documentRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, UserInfoToken _userInfo, StorageServiceFactory _storeageServiceFactory, IStorageSettingRepository _storageSettingRepository, IDocumentIndexRepository _documentIndexRepository, IDocumentUserPermissionRepository _documentUserPermissionRepository, IDocumentAuditTrailRepository _documentAuditTrailRepository, IDocumentVersionRepository documentVersionRepository)
        {
            this._documentRepository = _documentRepository;
            this._uow = _uow;
            this._mapper = _mapper;
            this._userInfo = _userInfo;
            this._storeageServiceFactory = _storeageServiceFactory;
            this._storageSettingRepository = _storageSettingRepository;
            this._documentIndexRepository = _documentIndexRepository;
            this._documentUserPermissionRepository = _documentUserPermissionRepository;
            this._documentAuditTrailRepository = _documentAuditTrailRepository;
            this._documentVersionRepository = documentVersionRepository;
        }

        /// <summary>
        /// Always returns 200 with the mapped DocumentDto unless the save reports no affected rows,
        /// which gives 500; a duplicate name never fails the request.
        /// </summary>
        public async Task<ServiceResponse<DocumentDto>> Handle(AddDocumentChunkWindowSharedCommand request, CancellationToken cancellationToken)
        {
            // On a clash within the same CategoryId, the request's Name is replaced before
            // mapping, so the entity below receives the new name. The name returned here is not
            // checked again in this method.
            if (await _documentRepository.FindBy(c => c.Name == request.Name && c.CategoryId == request.CategoryId).FirstOrDefaultAsync() != null)
            {
                request.Name = await _documentRepository.GetDocumentName(request.Name, request.CategoryId, 0);
            }
            
            // The resolved setting supplies the storage type and id and decides whether encryption
            // data is kept.
            var storageSetting = await _storageSettingRepository.GetStorageSettingByIdOrLocal(request.StorageSettingId);

            var storageService = _storeageServiceFactory.GetStorageService(storageSetting.StorageType);
            // A key and IV are generated every time. They reach the entity and the version only
            // when the setting enables encryption; otherwise both are null.
            var keyIv = KeyGenerator.GenerateKeyAndIV();

            var entity = _mapper.Map<Document>(request);
            
            entity.Id = Guid.NewGuid();
            entity.CreatedBy = _userInfo.Id;
            entity.CreatedDate = DateTime.UtcNow;
            entity.Url = request.Url;
            entity.Key = storageSetting.EnableEncryption ? keyIv.Item1 : null;
            entity.IV = storageSetting.EnableEncryption ? keyIv.Item2 : null;
            entity.StorageType = storageSetting.StorageType;
            entity.StorageSettingId = storageSetting.Id;
            entity.IsChunk = true;
            entity.IsAllChunkUploaded = false;
            entity.Extension = request.Extension;
            entity.DocumentNumber = await _documentRepository.GenerateDocumentNumberAsync();
            // Extension must be non-null for StartsWith. "docx" becomes ".docx" and ".docx" stays
            // as it is, and the stored Url is a new GUID followed by that extension.
            var ext = request.Extension;
            if (!ext.StartsWith("."))
            {
                ext = "." + ext;
            }
            entity.Url = Guid.NewGuid().ToString() + ext;
            // A string that throws while parsing or mapping is dropped, and creation continues
            // without that data; the permission blocks below do the same.
            try
            {
                if (!string.IsNullOrEmpty(request.DocumentMetaDataString))
                {
                    // An entry is kept only with a meta tag id and either tag text other than ""
                    // or a date. A null Metatag still passes because null != "". An empty filtered
                    // list leaves the mapped metadata as it is.
                    var metaData = JsonConvert.DeserializeObject<List<DocumentMetaDataDto>>(request.DocumentMetaDataString).Where(c => c.DocumentMetaTagId.HasValue && (c.Metatag!="" || c.MetaTagDate.HasValue)).ToList();
                    if (metaData.Count > 0)
                    {
                        var metadata = _mapper.Map<List<DocumentMetaData>>(metaData);
                        entity.DocumentMetaDatas = metadata;
                    }
                }
            }
            catch
            {
            }
            try
            {
                if (!string.IsNullOrEmpty(request.DocumentUserPermissionString))
                {
                    var users = JsonConvert.DeserializeObject<List<DocumentUserPermissionDto>>(request.DocumentUserPermissionString);
                    entity.DocumentUserPermissions = _mapper.Map<List<DocumentUserPermission>>(users);
                    // IsShared becomes true as soon as the user permission string parses and maps,
                    // even for an empty list such as "[]". A string that throws before this line
                    // leaves IsShared as mapped.
                    entity.IsShared = true;
                }
            }
            catch
            {
            }
            try
            {
                if (!string.IsNullOrEmpty(request.DocumentRolePermissionString))
                {
                    var roles = JsonConvert.DeserializeObject<List<DocumentRolePermissionDto>>(request.DocumentRolePermissionString);
                    entity.DocumentRolePermissions = _mapper.Map<List<DocumentRolePermission>>(roles);
                    // Role permissions set IsShared the same way. No category lookup is made, so
                    // sharing that exists only through the category does not change the mapped
                    // IsShared.
                    entity.IsShared = true;
                }
            }
            catch { }
            entity.IsAddedPageIndxing = false;

            // The first version mirrors the document's file name, key, IV and extension and is
            // marked as the current version with number 1 and as a chunked upload that is not yet
            // complete.
            var version = new DocumentVersion()
            {
                DocumentId = entity.Id,
                Url = entity.Url,
                Key = entity.Key,
                IV = entity.IV,
                IsCurrentVersion = true,
                VersionNumber = 1,
                CreatedBy = _userInfo.Id,
                CreatedDate = DateTime.UtcNow,
                ModifiedBy = _userInfo.Id,
                ModifiedDate = DateTime.UtcNow,
                SignById = entity.SignById,
                SignDate = entity.SignDate,
                Comment = entity.Comment,
                Extension=entity.Extension,
                IsChunk=true,
                IsAllChunkUploaded=false
            };

            _documentRepository.Add(entity);
            _documentVersionRepository.Add(version);
            // Self-assignment adds a download-allowed permission that is not time-bound for the
            // current user, plus an AssignedTo audit entry naming that user.
            if (request.IsAssignToMe)
            {
                var docuemntUserPermission = new DocumentUserPermission()
                {
                    Id = Guid.NewGuid(),
                    DocumentId = entity.Id,
                    UserId = _userInfo.Id,
                    IsTimeBound = false,
                    IsAllowDownload = true,
                    CreatedBy = _userInfo.Id,
                    CreatedDate = DateTime.UtcNow
                };
                _documentUserPermissionRepository.Add(docuemntUserPermission);
                var documentAuditTrail = new DocumentAuditTrail
                {
                    DocumentId = entity.Id,
                    OperationName = Data.Dto.DocumentOperation.AssignedTo,
                    CreatedBy = _userInfo.Id,
                    CreatedDate = DateTime.UtcNow,
                    AssignToUserId = _userInfo.Id
                };
                _documentAuditTrailRepository.Add(documentAuditTrail);
            }
            // The index row references the version through version.Id.
            var docIndex = new DocumentIndex()
            {
                Id = Guid.NewGuid(),
                DocumentVersionId = version.Id
            };
            _documentIndexRepository.Add(docIndex);

            // All queued rows are written by this single save; zero or fewer affected rows yields
            // a 500 response.
            var saved = await _uow.SaveAsync();
            if (saved <= 0)
            {
                return ServiceResponse<DocumentDto>.ReturnFailed(500, "Error While Added Document");
            }
            var result = _mapper.Map<DocumentDto>(entity);
            // The response includes the id of the version created here alongside the document.
            result.DocumentVersionId = version.Id;
            return ServiceResponse<DocumentDto>.ReturnResultWith200(result);
        }
    }
}
