/*
 * Builds one page of documents for listing. Create counts every row of the given query, reads the
 * newest-first slice from skip for pageSize rows without tracking, and projects each row to a
 * DocumentDto. It then passes rows and count to the constructor, which keeps the paging figures
 * next to the items, so the list itself is the page.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;

namespace QualityManagement.Repository
{
    public class DocumentList : List<DocumentDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }

        public DocumentList()
        { }

        public DocumentList(List<DocumentDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            // Rounds up so a part-filled last page still counts: 45 rows at 20 a page gives 45 /
            // 20.0 = 2.25, which becomes 3 pages.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);
            AddRange(items);
        }

        public static async Task<DocumentList> Create(IQueryable<Document> source, int skip, int pageSize)
        {
            // The count runs on the unpaged query, so TotalCount covers every match and not just
            // this page.
            var count = await source.CountAsync();
            // Ordering by CreatedDate descending before Skip and Take keeps pages in a fixed
            // order, newest first. This projection leaves Comment, meta data, creator name and
            // version id unset.
            var items = await source.OrderByDescending(c => c.CreatedDate).Skip(skip).Take(pageSize).AsNoTracking().Select(c => new DocumentDto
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
                RetentionDate = c.RetentionDate,
                RetentionPeriodInDays = c.RetentionPeriodInDays,
                OnExpiryAction = c.OnExpiryAction,
                CreatedBy = c.CreatedBy,
                CreatedDate = c.CreatedDate
            }).ToListAsync();
            return new DocumentList(items, count, skip, pageSize);
        }
    }
}
