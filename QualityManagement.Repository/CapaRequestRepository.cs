/*
 * Builds filtered, sorted and paged queries over CAPA requests and works out the next CAPA
 * reference number. GetCapaRequest starts from a query that also loads the linked non-conformance,
 * audit and raiser. It applies the requested sort, narrows the query with each supplied filter,
 * and hands the result to CapaRequestList for counting and paging. GenerateCapaNumberAsync reads
 * the most recently created request and continues its sequence.
 */
using QualityManagement.Common.GenericRepository;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using Microsoft.EntityFrameworkCore;

namespace QualityManagement.Repository;

public class CapaRequestRepository : GenericRepository<CapaRequest, QMSDbContext>, ICapaRequestRepository
{
    /// <summary>
    /// Maps DTO sort field names to entity properties for ApplySort.
    /// </summary>
    IPropertyMappingService
        _propertyMappingService;

    public CapaRequestRepository(IUnitOfWork<QMSDbContext> uow,
        IPropertyMappingService _propertyMappingService) : base(uow)
    {
        this._propertyMappingService = _propertyMappingService;
    }

    public async Task<CapaRequestList> GetCapaRequest(CapaRequestResource capaRequestResource)
    {
        var q = AllIncluding(c => c.NonConformance, c => c.Audit, c => c.RaisedBY);

        q = q.ApplySort(
            capaRequestResource.OrderBy,
            _propertyMappingService.GetPropertyMapping<CapaRequestDto, CapaRequest>());

        // Text filters match substrings and are skipped when null, empty or whitespace; the
        // remaining filters apply only when given, and all supplied filters combine with AND.
        if (!string.IsNullOrWhiteSpace(capaRequestResource.ReferenceNo))
        {
            q = q.Where(c => c.ReferenceNo.Contains(capaRequestResource.ReferenceNo));
        }

        if (!string.IsNullOrWhiteSpace(capaRequestResource.Title))
        {
            q = q.Where(c => c.Title.Contains(capaRequestResource.Title));
        }

        if (capaRequestResource.RaisedById != null)
        {
            q = q.Where(c => c.RaisedById == capaRequestResource.RaisedById);
        }

        if (capaRequestResource.AuditId != null)
        {
            q = q.Where(c => c.AuditId == capaRequestResource.AuditId);
        }

        if (capaRequestResource.NonConformanceId != null)
        {
            q = q.Where(c => c.NonConformanceId == capaRequestResource.NonConformanceId);
        }

        if (capaRequestResource.Priority != null)
        {
            q = q.Where(c => c.Priority == capaRequestResource.Priority);
        }

        if (capaRequestResource.CapaRequestStatus != null)
        {
            q = q.Where(c => c.CapaRequestStatus == capaRequestResource.CapaRequestStatus);
        }

        // The due range applies only when both ends are given, so a single bound is ignored. The
        // start moves to midnight and the end to 23:59:59, so the same day for both covers that
        // whole day.
        if (capaRequestResource.DueStartDate != null && capaRequestResource.DueEndDate != null)
        {
            DateTime minDate = new DateTime(
                capaRequestResource.DueStartDate.Value.Year,
                capaRequestResource.DueStartDate.Value.Month,
                capaRequestResource.DueStartDate.Value.Day,
                0, 0, 0
            );

            DateTime maxDate = new DateTime(
                capaRequestResource.DueEndDate.Value.Year,
                capaRequestResource.DueEndDate.Value.Month,
                capaRequestResource.DueEndDate.Value.Day,
                23, 59, 59
            );

            q = q.Where(c => c.DueDate >= minDate && c.DueDate <= maxDate);
        }

        return await new CapaRequestList().Create(
            q, capaRequestResource.Skip, capaRequestResource.PageSize);
    }
    
    /// <summary>
    /// Generates a unique CAPA number in the format: CAPA-[YEAR]-[0000]
    /// </summary>
    public async Task<string> GenerateCapaNumberAsync()
    {
        // Retrieve the latest CapaRequest
        var lastCapa = await All.OrderByDescending(c => c.CreatedDate).FirstOrDefaultAsync();

        // Initialize counter for the sequential number
        string codePart = "CAPA";
        int yearPart = DateTime.UtcNow.Year;
        int sequenceNumber = 1;

        // If a previous CAPA number exists, extract the numeric part
        if (lastCapa?.ReferenceNo is { } lastNo)
        {
            // Only a reference with exactly three dash-separated parts and a numeric last part
            // continues the sequence, so a last part of "0041" gives 42, printed "0042". Any other
            // shape, or no earlier request, starts at 1.
            var parts = lastNo.Split('-');
            if (parts.Length == 3 && int.TryParse(parts[2], out int lastSequence))
            {
                sequenceNumber = lastSequence + 1;
            }
        }

        // Format the sequence number to always be 4 digits
        return $"{codePart}-{yearPart}-{sequenceNumber:D4}";
    }
}
