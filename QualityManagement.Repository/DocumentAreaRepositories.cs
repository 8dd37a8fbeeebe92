/*
 * Repositories for the entities around documents: chunks, indexes, comments, meta tags, metadata,
 * user and role permissions, shareable links, signatures and file request documents. Each is a
 * thin subclass of GenericRepository bound to QMSDbContext through the injected unit of work and
 * declares no members of its own. All their data access therefore comes from the generic base and
 * its matching interface.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    /// <summary>
    /// Each constructor only hands the unit of work to the base class. Repositories built with the
    /// same unit of work therefore work through its context.
    /// </summary>
    public class DocumentChunkRepository : GenericRepository<DocumentChunk, QMSDbContext>, IDocumentChunkRepository
    {
        public DocumentChunkRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class DocumentIndexRepository : GenericRepository<DocumentIndex, QMSDbContext>, IDocumentIndexRepository
    {
        public DocumentIndexRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class DocumentCommentRepository : GenericRepository<DocumentComment, QMSDbContext>, IDocumentCommentRepository
    {
        public DocumentCommentRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class DocumentMetaTagRepository : GenericRepository<DocumentMetaTag, QMSDbContext>, IDocumentMetaTagRepository
    {
        public DocumentMetaTagRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class DocumentMetaDataRepository : GenericRepository<DocumentMetaData, QMSDbContext>, IDocumentMetaDataRepository
    {
        public DocumentMetaDataRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class DocumentUserPermissionRepository : GenericRepository<DocumentUserPermission, QMSDbContext>, IDocumentUserPermissionRepository
    {
        public DocumentUserPermissionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class DocumentRolePermissionRepository : GenericRepository<DocumentRolePermission, QMSDbContext>, IDocumentRolePermissionRepository
    {
        public DocumentRolePermissionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    /// <summary>
    /// The entity type is written with the Data.Entities prefix, which names the type in
    /// QualityManagement.Data.Entities explicitly; the using directives here do not import that
    /// namespace. The same applies to the two repositories below.
    /// </summary>
    public class DocumentShareableLinkRepository : GenericRepository<Data.Entities.DocumentShareableLink, QMSDbContext>, IDocumentShareableLinkRepository
    {
        public DocumentShareableLinkRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class DocumentSignatureRepository : GenericRepository<Data.Entities.DocumentSignature, QMSDbContext>, IDocumentSignatureRepository
    {
        public DocumentSignatureRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class FileRequestDocumentRepository : GenericRepository<Data.Entities.FileRequestDocument, QMSDbContext>, IFileRequestDocumentRepository
    {
        public FileRequestDocumentRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
