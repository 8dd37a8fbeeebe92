/*
 * Reads and maintains Document rows on top of the generic repository and the shared QMS context.
 * Page queries start from All with their own deleted, archived or permission conditions, then pass
 * through the private Filter for the optional folder, name, meta tag and date filters. They end in
 * DocumentList.Create, which counts, orders and pages. Single reads project straight into
 * DocumentDto and fill a few more fields with follow-up queries, while numbering and naming count
 * or probe the table directly. UpdateDocumentSharingFlagAsync is the only method here that writes,
 * and it saves on the context itself.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class DocumentRepository : GenericRepository<Document, QMSDbContext>, IDocumentRepository
    {
        public DocumentRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        /// <summary>The next document number: "DOC-" and one more than the documents so far, e.g. DOC-000001.</summary>
        public async Task<string> GenerateDocumentNumberAsync()
        {
            // Counts DbSet rather than All, with no IsDeleted condition, so every stored row
            // counts: with 41 rows the next number is DOC-000042.
            var count = await DbSet.CountAsync();
            // D6 pads to six digits, as in DOC-000007, and the number simply grows longer past
            // 999999.
            return $"DOC-{count + 1:D6}";
        }

        /// <summary>
        /// A name that no document of the folder has yet: the name itself, else "name (1)",
        /// "name (2)" and so on, starting after index.
        /// </summary>
        public async Task<string> GetDocumentName(string name, Guid categoryId, int index)
        {
            // Candidates always carry a number: with index 0 the first one tried is "Plan (1)".
            var newName = $"{name} ({index + 1})";
            // Only names in the same folder clash, and no IsDeleted condition is added to this
            // check.
            if (await DbSet.AnyAsync(c => c.Name == newName && c.CategoryId == categoryId))
            {
                // Each taken name costs one query and one recursion: if "Plan (1)" and "Plan (2)"
                // exist, index climbs to 2 and "Plan (3)" comes back.
                return await GetDocumentName(name, categoryId, index + 1);
            }
            return newName;
        }

        /// <summary>A document that is not deleted, with its folder, creator, current version and meta data; null when none.</summary>
        public async Task<DocumentDto> GetDocumentById(Guid id)
        {
            // The projection, with its meta data as a nested list, runs as one query.
            // FirstOrDefaultAsync yields null when the id is unknown or the row is deleted.
            var document = await All.Where(c => c.Id == id && !c.IsDeleted).Select(c => new DocumentDto
            {
                Id = c.Id,
                Name = c.Name,
                DocumentNumber = c.DocumentNumber,
                CategoryId = c.CategoryId,
                CategoryName = c.Category.Name,
                Url = c.Url,
                Extension = c.Extension,
                StorageSettingId = c.StorageSettingId,
                StorageType = c.StorageType,
                IsChunk = c.IsChunk,
                IsAllChunkUploaded = c.IsAllChunkUploaded,
                IsShared = c.IsShared,
                IsArchive = c.IsArchive,
                SignById = c.SignById,
                SignDate = c.SignDate,
                Comment = c.Comment,
                RetentionDate = c.RetentionDate,
                RetentionPeriodInDays = c.RetentionPeriodInDays,
                OnExpiryAction = c.OnExpiryAction,
                CreatedBy = c.CreatedBy,
                CreatedDate = c.CreatedDate,
                DocumentMetaDatas = c.DocumentMetaDatas.Select(m => new DocumentMetaDataDto
                {
                    Id = m.Id,
                    DocumentId = m.DocumentId,
                    DocumentMetaTagId = m.DocumentMetaTagId,
                    Metatag = m.Metatag,
                    MetaTagDate = m.MetaTagDate
                }).ToList()
            }).FirstOrDefaultAsync();
            // Both follow-up lookups run only for a found document; a null result is returned as
            // it is.
            if (document != null)
            {
                // FindAsync looks CreatedBy up by key and can be answered from entities the
                // context already tracks.
                var user = await Context.Users.FindAsync(document.CreatedBy);
                // A missing user leaves CreatedByName null rather than a string holding a lone
                // space.
                document.CreatedByName = user == null ? null : $"{user.FirstName} {user.LastName}";
                // The Guid? cast makes a document with no current version give null instead of
                // Guid.Empty.
                document.DocumentVersionId = await Context.DocumentVersions.Where(v => v.DocumentId == id && v.IsCurrentVersion).Select(v => (Guid?)v.Id).FirstOrDefaultAsync();
            }
            return document;
        }

        /// <summary>A page of the documents that are neither deleted nor archived.</summary>
        public Task<DocumentList> GetDocuments(DocumentResource documentResource)
        {
            // Only active documents enter here; Filter narrows them further, and Create orders and
            // pages them.
            return DocumentList.Create(Filter(All.Where(c => !c.IsDeleted && !c.IsArchive), documentResource), documentResource.Skip, documentResource.PageSize);
        }

        /// <summary>A page of the archived documents that are not deleted.</summary>
        public Task<DocumentList> GetArchiveDocuments(DocumentResource documentResource)
        {
            // Takes the same path as GetDocuments with the archive condition reversed.
            return DocumentList.Create(Filter(All.Where(c => !c.IsDeleted && c.IsArchive), documentResource), documentResource.Skip, documentResource.PageSize);
        }

        /// <summary>
        /// A page of the documents that the user with this e-mail may see: those shared with the
        /// user or one of the user's roles, by the document or by its folder, within their dates.
        /// </summary>
        public async Task<DocumentList> GetDocumentsLibrary(string email, DocumentResource documentResource)
        {
            var user = await Context.Users.FirstOrDefaultAsync(c => c.Email == email);
            // An unknown e-mail gives a null user, and the id falls back to Guid.Empty instead of
            // throwing.
            var userId = user?.Id ?? Guid.Empty;
            var now = DateTime.UtcNow;
            // roleIds stays an unexecuted query, so it and categoryIds go into the final SQL as
            // subqueries rather than being loaded first.
            var roleIds = Context.UserRoles.Where(c => c.UserId == userId).Select(c => c.RoleId);
            // A time-bound grant counts only while now lies between StartDate and EndDate, both
            // ends included. Union merges the folder ids from user grants and role grants into one
            // set.
            var categoryIds = Context.CategoryUserPermissions
                .Where(p => p.UserId == userId && (!p.IsTimeBound || (p.StartDate <= now && p.EndDate >= now))).Select(p => p.CategoryId)
                .Union(Context.CategoryRolePermissions
                .Where(p => roleIds.Contains(p.RoleId) && (!p.IsTimeBound || (p.StartDate <= now && p.EndDate >= now))).Select(p => p.CategoryId));
            // A document is visible by any one of three routes: its folder is in the granted set,
            // the user has a current grant on it, or one of the user's roles has. Only the
            // document's own CategoryId is compared, so in this query a folder grant does not
            // reach documents in its subfolders.
            var collection = All.Where(c => !c.IsDeleted && !c.IsArchive && (categoryIds.Contains(c.CategoryId)
                || c.DocumentUserPermissions.Any(p => p.UserId == userId && (!p.IsTimeBound || (p.StartDate <= now && p.EndDate >= now)))
                || c.DocumentRolePermissions.Any(p => roleIds.Contains(p.RoleId) && (!p.IsTimeBound || (p.StartDate <= now && p.EndDate >= now)))));
            return await DocumentList.Create(Filter(collection, documentResource), documentResource.Skip, documentResource.PageSize);
        }

        /// <summary>Whether the folder is shared with any user or role.</summary>
        public async Task<bool> HasCategorySharedPermissionsAsync(Guid categoryId)
        {
            // The role query runs only when the user check finds nothing, because ||
            // short-circuits between the two awaits.
            return await Context.CategoryUserPermissions.AnyAsync(c => c.CategoryId == categoryId)
                || await Context.CategoryRolePermissions.AnyAsync(c => c.CategoryId == categoryId);
        }

        /// <summary>
        /// Sets IsShared of the documents of these folders again from the permissions left on
        /// each document and its folder, and saves.
        /// </summary>
        public async Task UpdateDocumentSharingFlagAsync(List<Guid> categoryIds)
        {
            // Null or empty input returns without querying or saving.
            if (categoryIds == null || categoryIds.Count == 0)
            {
                return;
            }
            // The new flag is worked out in SQL for every document of the listed folders, deleted
            // and archived ones included. A document counts as shared when any user or role
            // permission exists on it or on its folder, whatever the permission's dates.
            var documents = await All.Where(c => categoryIds.Contains(c.CategoryId))
                .Select(c => new
                {
                    Document = c,
                    IsShared = c.DocumentUserPermissions.Any() || c.DocumentRolePermissions.Any()
                        || Context.CategoryUserPermissions.Any(p => p.CategoryId == c.CategoryId)
                        || Context.CategoryRolePermissions.Any(p => p.CategoryId == c.CategoryId)
                }).ToListAsync();
            // Only documents whose stored flag differs are assigned. For example, a document with
            // no permission of its own goes from true to false once its folder's last grant is
            // gone.
            foreach (var item in documents.Where(c => c.Document.IsShared != c.IsShared))
            {
                item.Document.IsShared = item.IsShared;
            }
            // This runs even when nothing changed, and it also writes any other pending changes on
            // this context.
            await Context.SaveChangesAsync();
        }

        /// <summary>
        /// Each filter that is set adds an AND condition; unset ones leave the query as it came.
        /// </summary>
        private static IQueryable<Document> Filter(IQueryable<Document> collection, DocumentResource documentResource)
        {
            if (documentResource.CategoryId.HasValue)
                collection = collection.Where(c => c.CategoryId == documentResource.CategoryId);
            // The Name text matches as a substring of either the name or the document number, so
            // "00012" finds DOC-000120 as well as DOC-000012.
            if (!string.IsNullOrWhiteSpace(documentResource.Name))
                collection = collection.Where(c => c.Name.Contains(documentResource.Name) || c.DocumentNumber.Contains(documentResource.Name));
            // MetaTags is one substring tested against each meta data entry of a document; one
            // matching entry is enough.
            if (!string.IsNullOrWhiteSpace(documentResource.MetaTags))
                collection = collection.Where(c => c.DocumentMetaDatas.Any(m => m.Metatag.Contains(documentResource.MetaTags)));
            if (documentResource.CreateDate.HasValue)
            {
                // Only the calendar day is kept, so a value of 15:30 selects rows from midnight of
                // that day up to, but not including, the next midnight.
                var from = documentResource.CreateDate.Value.Date;
                collection = collection.Where(c => c.CreatedDate >= from && c.CreatedDate < from.AddDays(1));
            }
            return collection;
        }
    }
}
