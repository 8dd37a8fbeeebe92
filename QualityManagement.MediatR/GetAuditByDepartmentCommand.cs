/*
 * Counts audits per department of their template, optionally limited to a range of creation days.
 * The handler projects each audit to its template, then groups by the template's department name
 * and counts inside the database query. Any exception is logged and an empty list is returned, the
 * same result as when no audits match.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAuditByDepartmentCommand : IRequest<List<NameCountDto>>
    {
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
    }

    public class GetAuditByDepartmentCommandHandler : IRequestHandler<GetAuditByDepartmentCommand, List<NameCountDto>>
    {
        private readonly IAuditRepository _auditRepository;
        private readonly ILogger<GetAuditStatusOverviewCommandHandler> _logger;

        public GetAuditByDepartmentCommandHandler(IAuditRepository auditRepository, ILogger<GetAuditStatusOverviewCommandHandler> logger)
        {
            _auditRepository = auditRepository;
            _logger = logger;
        }

        public async Task<List<NameCountDto>> Handle(GetAuditByDepartmentCommand request, CancellationToken cancellationToken)
        {
            try
            {
                IQueryable<AuditTemplate> query;
                // The range applies only when both dates are given; with one or neither date,
                // every audit is counted.
                if (request.FromDate.HasValue && request.ToDate.HasValue)
                {
                    var fromDate = request.FromDate.Value;
                    var toDate = request.ToDate.Value;

                    // Widens the range to whole days: a FromDate at 14:20 becomes 00:00:00 that
                    // day and a ToDate at 09:00 becomes 23:59:59 that day, so audits from both end
                    // days are included.
                    var minDate = new DateTime(fromDate.Year, fromDate.Month, fromDate.Day, 0, 0, 0);
                    var maxDate = new DateTime(toDate.Year, toDate.Month, toDate.Day, 23, 59, 59);

                    // Each audit yields its template, so a template used by three audits in range
                    // adds three to its department's count.
                    query = _auditRepository.All.Include(a=>a.AuditTemplate).Where(c => c.CreatedDate >= minDate && c.CreatedDate <= maxDate).Select(a=>a.AuditTemplate);
                }
                else
                {
                    query = _auditRepository.All.Include(a => a.AuditTemplate).Select(a => a.AuditTemplate);
                }

                // Perform all grouping in the database
                var auditGroups = await query
                    .GroupBy(a => a.Department.Name)
                    .Select(g => new NameCountDto
                    {
                        Name = g.Key,
                        Count = g.Count()
                    })
                    .ToListAsync(cancellationToken);

                // Departments with no matching audits are absent from the list rather than listed
                // with a zero count.
                return auditGroups;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error occurred while handling GetAuditByDepartmentCommand");
                return new List<NameCountDto>();
            }
        }
    }
}
