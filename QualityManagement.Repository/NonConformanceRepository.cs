/*
 * Implements four non-conformance repositories over QMSDbContext. NonConformanceRepository sorts
 * by the resource's OrderBy through the property mapping service, narrows by whichever filters are
 * set, and pages the result with NonConformanceList. NonConformanceLogRepository pages log rows
 * newest first, looks up each creator's name per row, and wraps the PagedList result in
 * NonConformanceLogList. The response and response type repositories only pass the unit of work to
 * the base.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using Microsoft.EntityFrameworkCore;

namespace QualityManagement.Repository
{
    public class NonConformanceRepository : GenericRepository<NonConformance, QMSDbContext>, INonConformanceRepository
    {
        /// <summary>
        /// Supplies the mapping from NonConformanceDto sort names to NonConformance properties that
        /// ApplySort uses.
        /// </summary>
        private readonly IPropertyMappingService _propertyMappingService;

        public NonConformanceRepository(IUnitOfWork<QMSDbContext> uow, IPropertyMappingService propertyMappingService) : base(uow)
        {
            _propertyMappingService = propertyMappingService;
        }

        /// <summary>One page of the non-conformances that pass the resource's filters.</summary>
        public async Task<NonConformanceList> GetNonConformances(NonConformanceResource resource)
        {
            // The sort is applied first and the filters after it. Where keeps the existing order,
            // so the final page still follows OrderBy.
            var q = All.ApplySort(resource.OrderBy, _propertyMappingService.GetPropertyMapping<NonConformanceDto, NonConformance>());
            // The text filters match any substring. Blank or whitespace text applies no filter,
            // and a null department, audit, severity or status likewise skips its filter.
            if (!string.IsNullOrWhiteSpace(resource.NCNumber))
                q = q.Where(c => c.NCNumber.Contains(resource.NCNumber));
            if (!string.IsNullOrWhiteSpace(resource.Title))
                q = q.Where(c => c.Title.Contains(resource.Title));
            if (resource.DepartmentId != null)
                q = q.Where(c => c.DepartmentId == resource.DepartmentId);
            if (resource.AuditId != null)
                q = q.Where(c => c.AuditId == resource.AuditId);
            if (resource.Severity != null)
                q = q.Where(c => c.Severity == resource.Severity);
            if (resource.Status != null)
                q = q.Where(c => c.Status == resource.Status);
            return await new NonConformanceList().Create(q, resource.Skip, resource.PageSize);
        }
    }

    public class NonConformanceLogRepository : GenericRepository<NonConformanceLog, QMSDbContext>, INonConformanceLogRepository
    {
        public NonConformanceLogRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }

        /// <summary>One page of the log rows, of one non-conformance when NonConformanceId is set, the newest first.</summary>
        public async Task<NonConformanceLogList> GetNonConformanceLogs(NonConformanceLogResource resource)
        {
            var q = All;
            if (resource.NonConformanceId != null)
                q = q.Where(c => c.NonConformanceId == resource.NonConformanceId);
            // The users query ignores query filters, so any global filters on users cannot drop a
            // creator's name from the log rows.
            var users = Context.Users.IgnoreQueryFilters();
            // CreatedByName is a correlated subquery matching CreatedBy against user ids, and it
            // stays null when no user matches. Rows are ordered newest first before paging.
            var rows = q.OrderByDescending(c => c.CreatedDate).Select(c => new NonConformanceLogDto
            {
                Id = c.Id,
                NonConformanceId = c.NonConformanceId,
                NCNumber = c.NCNumber,
                Title = c.Title,
                Severity = c.Severity,
                Status = c.Status,
                LogStatus = c.LogStatus,
                CreatedByName = users.Where(u => u.Id == c.CreatedBy).Select(u => u.FirstName + " " + u.LastName).FirstOrDefault(),
                CreatedDate = c.CreatedDate
            });
            // Paging runs on the projected DTO query, so both the count and the page are computed
            // in the database.
            return new NonConformanceLogList(await PagedList<NonConformanceLogDto>.Create(rows, resource.Skip, resource.PageSize));
        }
    }

    public class NonConformanceResponseRepository : GenericRepository<NonConformanceResponse, QMSDbContext>, INonConformanceResponseRepository
    {
        public NonConformanceResponseRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }

    public class NonConformanceResponseTypeRepository : GenericRepository<NonConformanceResponseType, QMSDbContext>, INonConformanceResponseTypeRepository
    {
        public NonConformanceResponseTypeRepository(IUnitOfWork<QMSDbContext> uow) : base(uow)
        {
        }
    }
}
