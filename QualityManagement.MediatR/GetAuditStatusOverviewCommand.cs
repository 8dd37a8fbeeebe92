/*
 * Counts audits per status, optionally limited to a range of creation days. Grouping and counting
 * run in the database, and each status key is turned into its enum member name for the result. Any
 * exception is logged and an empty list is returned, the same result as when no audits match.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAuditStatusOverviewCommand : IRequest<List<NameCountDto>>
    {
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
    }

    public class GetAuditStatusOverviewCommandHandler : IRequestHandler<GetAuditStatusOverviewCommand, List<NameCountDto>>
    {
        private readonly IAuditRepository _auditRepository;
        private readonly ILogger<GetAuditStatusOverviewCommandHandler> _logger;

        public GetAuditStatusOverviewCommandHandler(IAuditRepository auditRepository, ILogger<GetAuditStatusOverviewCommandHandler> logger)
        {
            _auditRepository = auditRepository;
            _logger = logger;
        }

        public async Task<List<NameCountDto>> Handle(GetAuditStatusOverviewCommand request, CancellationToken cancellationToken)
        {
            try
            {
                IQueryable<Audit> query;
                // Both dates must be present for the range to apply; otherwise all audits are
                // grouped.
                if (request.FromDate.HasValue && request.ToDate.HasValue)
                {
                    var fromDate = request.FromDate.Value;
                    var toDate = request.ToDate.Value;

                    // Stretches the bounds to full days: a FromDate at 08:45 becomes midnight that
                    // day, and a ToDate at 17:10 becomes 23:59:59 that day.
                    var minDate = new DateTime(fromDate.Year, fromDate.Month, fromDate.Day, 0, 0, 0);
                    var maxDate = new DateTime(toDate.Year, toDate.Month, toDate.Day, 23, 59, 59);

                    query = _auditRepository.All.Where(c => c.CreatedDate >= minDate && c.CreatedDate <= maxDate);
                }
                else
                {
                    query = _auditRepository.All;
                }

                // Perform all grouping in the database
                var auditGroups = await query
                    .GroupBy(a => a.Status)
                    .Select(g => new NameCountDto
                    {
                        Name = g.Key.ToString(),
                        Count = g.Count()
                    })
                    .ToListAsync(cancellationToken);

                // Each Name holds a status name such as InProgress, and statuses with no audits do
                // not appear at all.
                return auditGroups;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error occurred while handling GetAuditStatusOverviewCommand");
                return new List<NameCountDto>();
            }
        }
    }
}
