/*
 * Declares the repository contracts of the document area: versions, chunks, indexes, comments,
 * meta tags and meta data, user and role permissions, shareable links, signatures and file-request
 * documents. It also covers the audit trail, recent documents, folders (categories), folder
 * permissions and archive retention. Each extends the generic contract. Versions, audit trail,
 * recent documents and categories add members of their own.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;

namespace QualityManagement.Repository
{
    public interface IDocumentVersionRepository : IGenericRepository<DocumentVersion>
    {
        Task<int> GetDocumentVersionCount(Guid documentId);
        Task UpdateCurrentVersion(Guid documentId);
        /// <summary>
        /// Unlike the other version members, this one is synchronous and takes the entity itself
        /// rather than a document id.
        /// </summary>
        void UpdateDetachedAndAttached(DocumentVersion entity);
    }

    public interface IDocumentChunkRepository : IGenericRepository<DocumentChunk>
    {
    }

    public interface IDocumentIndexRepository : IGenericRepository<DocumentIndex>
    {
    }

    public interface IDocumentCommentRepository : IGenericRepository<DocumentComment>
    {
    }

    public interface IDocumentMetaTagRepository : IGenericRepository<DocumentMetaTag>
    {
    }

    public interface IDocumentMetaDataRepository : IGenericRepository<DocumentMetaData>
    {
    }

    public interface IDocumentUserPermissionRepository : IGenericRepository<DocumentUserPermission>
    {
    }

    public interface IDocumentRolePermissionRepository : IGenericRepository<DocumentRolePermission>
    {
    }

    public interface IDocumentShareableLinkRepository : IGenericRepository<DocumentShareableLink>
    {
    }

    public interface IDocumentSignatureRepository : IGenericRepository<DocumentSignature>
    {
    }

    public interface IFileRequestDocumentRepository : IGenericRepository<FileRequestDocument>
    {
    }

    public interface IDocumentAuditTrailRepository : IGenericRepository<DocumentAuditTrail>
    {
        Task<DocumentAuditTrailList> GetDocumentAuditTrails(DocumentResource documentResource);
    }

    /// <summary>
    /// This contract uses the same DocumentAuditTrail entity and DocumentResource filters as
    /// IDocumentAuditTrailRepository, but returns a RecentDocumentList.
    /// </summary>
    public interface IRecentDocumentRepository : IGenericRepository<DocumentAuditTrail>
    {
        Task<RecentDocumentList> GetRecentDocuments(DocumentResource documentResource);
    }

    public interface ICategoryRepository : IGenericRepository<Category>
    {
        /// <summary>
        /// This member returns a query that callers can still compose further. The two below return
        /// lists that are already loaded: the by-parent one yields Data.Dto.CategoryDto items, the
        /// last only Guid ids.
        /// </summary>
        IQueryable<Category> GetAllDescendantsUsingCTE();
        List<Data.Dto.CategoryDto> GetAllDescendantsUsingCTEByParentId(Guid parentId);
        List<Guid> GetAllChildCategoryIdsUsingRawSql(Guid categoryId);
    }

    public interface ICategoryUserPermissionRepository : IGenericRepository<CategoryUserPermission>
    {
    }

    public interface ICategoryRolePermissionRepository : IGenericRepository<CategoryRolePermission>
    {
    }

    public interface IArchiveRetentionRepository : IGenericRepository<ArchiveRetention>
    {
    }
}
