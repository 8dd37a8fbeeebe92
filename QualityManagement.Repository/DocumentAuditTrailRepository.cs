/*
 * Reads document audit trail rows in two ways. DocumentAuditTrailRepository filters the trail by
 * document, folder, creator, name or operation, sorts it newest first and pages it through
 * DocumentAuditTrailList.Create. RecentDocumentRepository groups the current user's read, download
 * and create entries by document and orders the documents by their latest entry. It pages those
 * documents, loads them, and returns them in page order as a RecentDocumentList.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Helper;

namespace QualityManagement.Repository
{
    public class DocumentAuditTrailRepository : GenericRepository<DocumentAuditTrail, QMSDbContext>, IDocumentAuditTrailRepository
    {
        public DocumentAuditTrailRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        /// <summary>A page of the audit trail, newest first, of one document, folder, user or operation when the resource names one.</summary>
        public async Task<DocumentAuditTrailList> GetDocumentAuditTrails(DocumentResource documentResource)
        {
            // Each filter is added only when its resource field is set, and the filters combine
            // with AND.
            var collection = All;
            if (documentResource.Id.HasValue)
                collection = collection.Where(c => c.DocumentId == documentResource.Id);
            // A folder match keeps rows recorded on the folder itself as well as rows on documents
            // inside it.
            if (documentResource.CategoryId.HasValue)
                collection = collection.Where(c => c.CategoryId == documentResource.CategoryId || c.Document.CategoryId == documentResource.CategoryId);
            if (documentResource.CreatedBy.HasValue)
                collection = collection.Where(c => c.CreatedBy == documentResource.CreatedBy);
            // A substring of either the document name or the folder name is enough to keep a row.
            if (!string.IsNullOrWhiteSpace(documentResource.Name))
                collection = collection.Where(c => c.Document.Name.Contains(documentResource.Name) || c.Category.Name.Contains(documentResource.Name));
            // Parsing ignores case. A null, empty or unknown operation leaves rows of every
            // operation in, while a numeric string also parses.
            if (Enum.TryParse<DocumentOperation>(documentResource.Operation, true, out var operation))
                collection = collection.Where(c => c.OperationName == operation);
            // Ordering is applied here, before Create counts and pages the query.
            return await DocumentAuditTrailList.Create(collection.OrderByDescending(c => c.CreatedDate), documentResource.Skip, documentResource.PageSize);
        }
    }

    /// <summary>The documents that the caller read or downloaded lately, the latest first.</summary>
    public class RecentDocumentRepository : GenericRepository<DocumentAuditTrail, QMSDbContext>, IRecentDocumentRepository
    {
        /// <summary>
        /// The current request's user; its Id limits the query to that user's own trail rows.
        /// </summary>
        private readonly UserInfoToken _userInfoToken;

        public RecentDocumentRepository(IUnitOfWork<QMSDbContext> uow, UserInfoToken userInfoToken) : base(uow)
        {
            _userInfoToken = userInfoToken;
        }

        public async Task<RecentDocumentList> GetRecentDocuments(DocumentResource documentResource)
        {
            // Besides reads and downloads, Created entries also count as recent. Only documents
            // not marked deleted are kept. Grouping leaves one row per document, dated by its
            // latest matching entry.
            var collection = All.Where(c => c.CreatedBy == _userInfoToken.Id && c.DocumentId != null && !c.Document.IsDeleted
                    && (c.OperationName == DocumentOperation.Read || c.OperationName == DocumentOperation.Download || c.OperationName == DocumentOperation.Created))
                .GroupBy(c => c.DocumentId)
                .Select(g => new { DocumentId = g.Key.Value, CreatedDate = g.Max(c => c.CreatedDate) })
                .OrderByDescending(c => c.CreatedDate);
            // This counts distinct documents, not trail rows.
            var count = await collection.CountAsync();
            var page = await collection.Skip(documentResource.Skip).Take(documentResource.PageSize).ToListAsync();
            var ids = page.Select(c => c.DocumentId).ToList();
            // The page's documents are loaded in one query, but the result does not follow the
            // page's order.
            var documents = await Context.Documents.Where(c => ids.Contains(c.Id))
                .Select(c => new DocumentDto { Id = c.Id, Name = c.Name, DocumentNumber = c.DocumentNumber, CategoryId = c.CategoryId, CategoryName = c.Category.Name, Extension = c.Extension, CreatedDate = c.CreatedDate })
                .ToListAsync();
            // Page order is rebuilt by looking up each id. First throws if no loaded document has
            // that id.
            return new RecentDocumentList(page.Select(p => documents.First(d => d.Id == p.DocumentId)).ToList(), count, documentResource.Skip, documentResource.PageSize);
        }
    }

    /// <summary>
    /// Page of trail DTOs with its counts. Unlike AuditList, its Create method is static.
    /// </summary>
    public class DocumentAuditTrailList : List<DocumentAuditTrailDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }

        public DocumentAuditTrailList()
        { }

        public DocumentAuditTrailList(List<DocumentAuditTrailDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            // Pages round up: 21 rows at 20 per page give 2.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);
            AddRange(items);
        }

        public static async Task<DocumentAuditTrailList> Create(IQueryable<DocumentAuditTrail> source, int skip, int pageSize)
        {
            // The count runs on the whole filtered, ordered query before the slice is taken.
            var count = await source.CountAsync();
            // After Skip and Take, the projection turns OperationName into the enum's name text.
            // Document and folder names are read through their navigations.
            var items = await source.Skip(skip).Take(pageSize).AsNoTracking().Select(c => new DocumentAuditTrailDto
            {
                Id = c.Id,
                DocumentId = c.DocumentId,
                DocumentName = c.Document.Name,
                CategoryId = c.CategoryId,
                CategoryName = c.Category.Name,
                OperationName = c.OperationName.ToString(),
                AssignToUserId = c.AssignToUserId,
                AssignToRoleId = c.AssignToRoleId,
                CreatedBy = c.CreatedBy,
                CreatedDate = c.CreatedDate
            }).ToListAsync();
            return new DocumentAuditTrailList(items, count, skip, pageSize);
        }
    }

    /// <summary>
    /// Has only the filling constructor. GetRecentDocuments computes the count and page and passes
    /// them in.
    /// </summary>
    public class RecentDocumentList : List<DocumentDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }

        public RecentDocumentList(List<DocumentDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            // Pages round up, as in the other list types: 5 documents at 2 per page give 3.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);
            AddRange(items);
        }
    }
}
