/*
 * Repositories for audit templates, their questions, responses, reviewers, attachments, attachment
 * chunks and response logs, all built on GenericRepository over the same unit of work. Only the
 * template and response-log repositories add queries. Each of those builds an IQueryable, projects
 * it to DTOs and pages it with PagedList.Create. It then copies that page and its counts into a
 * dedicated list type.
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
    public class AuditTemplateRepository : GenericRepository<AuditTemplate, QMSDbContext>, IAuditTemplateRepository
    {
        private readonly IPropertyMappingService _propertyMappingService;

        public AuditTemplateRepository(IUnitOfWork<QMSDbContext> uow, IPropertyMappingService propertyMappingService) : base(uow)
        {
            _propertyMappingService = propertyMappingService;
        }

        /// <summary>One page of the templates that pass the resource's filters, without their questions.</summary>
        public async Task<AuditTemplateList> GetAuditTemplates(AuditTemplateResource resource)
        {
            // Sorting is applied first, with OrderBy names translated through the DTO-to-entity
            // property mapping.
            var q = All.ApplySort(resource.OrderBy, _propertyMappingService.GetPropertyMapping<AuditTemplateDto, AuditTemplate>());
            // The name filter is a substring match and is skipped for blank input. The department
            // filter applies only when DepartmentId is set.
            if (!string.IsNullOrWhiteSpace(resource.Name))
                q = q.Where(c => c.Name.Contains(resource.Name));
            if (resource.DepartmentId != null)
                q = q.Where(c => c.DepartmentId == resource.DepartmentId);
            // The department name comes from the Department navigation inside the same query.
            var rows = q.Select(c => new AuditTemplateDto
            {
                Id = c.Id,
                Name = c.Name,
                Description = c.Description,
                IconName = c.IconName,
                AuditType = c.AuditType,
                DepartmentId = c.DepartmentId,
                DepartmentName = c.Department.Name
            });
            // PagedList.Create runs the query. Its result is rewrapped so callers receive an
            // AuditTemplateList carrying the same counts.
            return new AuditTemplateList(await PagedList<AuditTemplateDto>.Create(rows, resource.Skip, resource.PageSize));
        }
    }

    public class AuditResponseLogRepository : GenericRepository<AuditResponseLog, QMSDbContext>, IAuditResponseLogRepository
    {
        public AuditResponseLogRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        /// <summary>One page of the audit log rows, of one audit when AuditId is set, the newest first.</summary>
        public async Task<AuditResponseLogList> GetAuditResponseLogs(AuditResponseResource resource)
        {
            // Without an AuditId, the rows of every audit are included.
            var q = All;
            if (resource.AuditId != null)
                q = q.Where(c => c.AuditId == resource.AuditId);
            // Users are read with the context's global query filters switched off, so a creator
            // name still resolves for users those filters would exclude.
            var users = Context.Users.IgnoreQueryFilters();
            // Ordering is set before the projection, newest CreatedDate first. CreatedByName is a
            // correlated subquery on CreatedBy and stays null when no user has that id.
            var rows = q.OrderByDescending(c => c.CreatedDate).Select(c => new AuditResponseLogDto
            {
                Id = c.Id,
                AuditId = c.AuditId,
                Title = c.Title,
                Status = c.Status,
                Response = c.Response,
                LogStatus = c.LogStatus,
                CreatedByName = users.Where(u => u.Id == c.CreatedBy).Select(u => u.FirstName + " " + u.LastName).FirstOrDefault(),
                CreatedDate = c.CreatedDate
            });
            // Skip and PageSize are passed through unchanged. PagedList.Create does the counting
            // and slicing.
            return new AuditResponseLogList(await PagedList<AuditResponseLogDto>.Create(rows, resource.Skip, resource.PageSize));
        }
    }

    /// <summary>
    /// This and the repositories below declare no members beyond the constructor. All their data
    /// access comes from the generic base.
    /// </summary>
    public class AuditTemplateQuestionRepository : GenericRepository<AuditTemplateQuestion, QMSDbContext>, IAuditTemplateQuestionRepository
    {
        public AuditTemplateQuestionRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class AuditResponseRepository : GenericRepository<AuditResponse, QMSDbContext>, IAuditResponseRepository
    {
        public AuditResponseRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class AuditReviewerRepository : GenericRepository<AuditReviewer, QMSDbContext>, IAuditReviewerRepository
    {
        public AuditReviewerRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class AuditResponseAttachmentRepository : GenericRepository<AuditResponseAttachment, QMSDbContext>, IAuditResponseAttachmentRepository
    {
        public AuditResponseAttachmentRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class AuditResponseAttachmentChunkRepository : GenericRepository<AuditResponseAttachmentChunk, QMSDbContext>, IAuditResponseAttachmentChunkRepository
    {
        public AuditResponseAttachmentChunkRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    /// <summary>
    /// Template page with its paging counts. The counts have private setters and are filled only by
    /// this constructor.
    /// </summary>
    public class AuditTemplateList : List<AuditTemplateDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }

        public AuditTemplateList(PagedList<AuditTemplateDto> page)
        {
            TotalCount = page.TotalCount;
            PageSize = page.PageSize;
            Skip = page.Skip;
            TotalPages = page.TotalPages;
            // The page's items are copied into this list; the PagedList object itself is not kept.
            AddRange(page);
        }
    }

    public class AuditResponseLogList : List<AuditResponseLogDto>
    {
        public int Skip { get; private set; }
        public int TotalPages { get; private set; }
        public int PageSize { get; private set; }
        public int TotalCount { get; private set; }

        /// <summary>
        /// Same copy as in AuditTemplateList: counts are taken from the page as they are, then the
        /// items are appended.
        /// </summary>
        public AuditResponseLogList(PagedList<AuditResponseLogDto> page)
        {
            TotalCount = page.TotalCount;
            PageSize = page.PageSize;
            Skip = page.Skip;
            TotalPages = page.TotalPages;
            AddRange(page);
        }
    }
}
