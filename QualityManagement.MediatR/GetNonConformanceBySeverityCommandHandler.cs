/*
 * Counts non-conformances per Severity value and returns one name/count pair for each severity
 * present, optionally limited to records created within a range of days. EF Core runs the grouping
 * in the database, so a severity with no records produces no entry. Any exception is logged and
 * becomes an empty list, so callers cannot tell an error from having no data.
 */
namespace QualityManagement.MediatR;

using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

public class GetNonConformanceBySeverityCommandHandler
    : IRequestHandler<GetNonConformanceBySeverityCommand, List<NameCountDto>>
{
    private INonConformanceRepository _nonConformanceRepository;
    private readonly ILogger<GetNonConformanceOverviewCommandHandler> _logger;

    public GetNonConformanceBySeverityCommandHandler(INonConformanceRepository nonConformanceRepository, ILogger<GetNonConformanceOverviewCommandHandler> logger)
    {
        _nonConformanceRepository= nonConformanceRepository;
        _logger = logger;
    }

    public async Task<List<NameCountDto>> Handle(GetNonConformanceBySeverityCommand request, CancellationToken cancellationToken)
    {
        try
        {
            IQueryable<NonConformance> query;
            // The range is applied only when both dates are set; with one or neither, every record
            // is counted.
            if (request.FromDate.HasValue && request.ToDate.HasValue)
            {
                var f = request.FromDate.Value;
                var t = request.ToDate.Value;

                // Times are dropped so whole days count: a FromDate at 14:30 starts at that day's
                // midnight, and a ToDate at 08:00 ends at 23:59:59 on its day.
                var minDate = new DateTime(f.Year, f.Month, f.Day, 00, 00, 00);
                var maxDate = new DateTime(t.Year, t.Month, t.Day, 23, 59, 59);
                query = _nonConformanceRepository.All.Where(c => c.CreatedDate >= minDate && c.CreatedDate <= maxDate);

            }
            else
            {
                query = _nonConformanceRepository.All;
            }
            var entities = await query
                                    .GroupBy(a => a.Severity)
                                    .Select(g => new NameCountDto
                                    {
                                        Name = g.Key.ToString(),
                                        Count = g.Count()
                                    })
                                    .ToListAsync(cancellationToken);


            return entities;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error occurred while handling GetNonConformanceOverviewCommand");
            return new List<NameCountDto>();
        }
    }
}
