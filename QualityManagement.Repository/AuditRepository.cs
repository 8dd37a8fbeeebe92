/*
 * Data access for audits. It turns a paging and filter resource into one page of AuditDto rows and
 * also produces the next audit number. GetAudits and GetAuditForReview differ only in the
 * review-status prefilter. Both pass through Filter, which sorts and then narrows, and then
 * through AuditList.Create, which counts the filtered total and projects the requested slice. The
 * next number is derived from the most recently created audit's number.
 */
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;

namespace QualityManagement.Repository
{
    public class AuditRepository : GenericRepository<Audit, QMSDbContext>, IAuditRepository
    {
        private readonly IPropertyMappingService _propertyMappingService;

        public AuditRepository(IUnitOfWork<QMSDbContext> uow, IPropertyMappingService propertyMappingService) : base(uow)
        {
            _propertyMappingService = propertyMappingService;
        }

        /// <summary>Generates the next audit number in the form AUD-[YEAR]-[0000].</summary>
        public async Task<string> GenerateAuditNumberAsync()
        {
            // The previous number is taken from the newest audit by CreatedDate, not from the
            // highest number. Only the year part is rebuilt, so the sequence keeps counting across
            // years. Example: a last number of AUD-YYYY-0041 gives sequence 42, written as 0042
            // after the current UTC year.
            var last = await All.OrderByDescending(c => c.CreatedDate).FirstOrDefaultAsync();
            var sequence = 1;
            // The sequence stays at 1 when there are no audits, when the number is null, or when
            // the number does not split into three parts with a numeric last part.
            if (last?.AuditNumber is { } lastNumber)
            {
                var parts = lastNumber.Split('-');
                if (parts.Length == 3 && int.TryParse(parts[2], out var lastSequence))
                    sequence = lastSequence + 1;
            }
            // D4 pads to at least four digits. A sequence of 12345 prints in full.
            return $"AUD-{DateTime.UtcNow.Year}-{sequence:D4}";
        }

        public async Task<AuditList> GetAudits(AuditResource auditResource)
        {
            // Skip is a row offset, not a page number.
            return await new AuditList().Create(Filter(All, auditResource), auditResource.Skip, auditResource.PageSize);
        }

        /// <summary>The audits that wait for a review.</summary>
        public async Task<AuditList> GetAuditForReview(AuditResource auditResource)
        {
            var q = All.Where(c => c.Status == AUDIT_STATUS.AuditToBeReviewed);
            return await new AuditList().Create(Filter(q, auditResource), auditResource.Skip, auditResource.PageSize);
        }

        private IQueryable<Audit> Filter(IQueryable<Audit> q, AuditResource resource)
        {
            // Sorting comes first. Each following Where keeps that order, so the narrowed query
            // stays sorted.
            q = q.ApplySort(resource.OrderBy, _propertyMappingService.GetPropertyMapping<AuditDto, Audit>());
            // Each filter is added only when its resource field is set. A blank or whitespace
            // title is ignored. The filters combine with AND.
            if (!string.IsNullOrWhiteSpace(resource.Title))
                q = q.Where(c => c.Title.Contains(resource.Title));
            if (resource.AuditorId != null)
                q = q.Where(c => c.AuditorId == resource.AuditorId);
            if (resource.Status != null)
                q = q.Where(c => c.Status == resource.Status);
            return q;
        }
    }

    /// <summary>
    /// One page of AuditDto rows with paging counts. The empty instance exists only so Create can
    /// be called; Create returns a new, filled list.
    /// </summary>
    public class AuditList : List<AuditDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }
        public AuditList()
        { }

        public AuditList(List<AuditDto> items, int count, int skip, int pageSize)
        {
            TotalCount = count;
            PageSize = pageSize;
            Skip = skip;
            // Pages round up: 41 rows at 10 per page give 5.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);
            AddRange(items);
        }

        public async Task<AuditList> Create(IQueryable<Audit> source, int skip, int pageSize)
        {
            // The count runs on the whole filtered query before Skip and Take, so TotalCount is
            // the filtered total, not the length of the page.
            var count = await source.AsNoTracking().CountAsync();
            // The auditor's display name is read through the Auditor navigation in the same query.
            // DTO fields not listed here keep their defaults.
            var items = await source.Skip(skip).Take(pageSize).AsNoTracking().Select(c => new AuditDto
            {
                Id = c.Id,
                AuditNumber = c.AuditNumber,
                Title = c.Title,
                AuditTemplateId = c.AuditTemplateId,
                AuditorId = c.AuditorId,
                AuditorName = c.Auditor.FirstName + " " + c.Auditor.LastName,
                Status = c.Status,
                TotalScore = c.TotalScore,
                EffectiveScore = c.EffectiveScore,
                CreatedDate = c.CreatedDate
            }).ToListAsync();
            return new AuditList(items, count, skip, pageSize);
        }
    }
}
