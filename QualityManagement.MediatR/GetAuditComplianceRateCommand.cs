/*
 * Computes an audit compliance percentage by subtracting the non-conformances and CAPA requests
 * linked to the selected audits from the audit count, taken as a share of that count. When both
 * dates are given, only audits created within that inclusive range of days are counted, otherwise
 * all audits are. The result is clamped at zero and rounded to two decimals.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAuditComplianceRateCommand : IRequest<decimal>
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    public class GetAuditComplianceRateCommandHandler : IRequestHandler<GetAuditComplianceRateCommand, decimal>
    {
        readonly INonConformanceRepository _nonConformanceRepository;
        readonly ICapaRequestRepository _capaRequestRepository;
        readonly IAuditRepository _auditRepository;

        public GetAuditComplianceRateCommandHandler(
            INonConformanceRepository _nonConformanceRepository,
            ICapaRequestRepository _capaRequestRepository,
            IAuditRepository _auditRepository)
        {
            this._nonConformanceRepository = _nonConformanceRepository;
            this._capaRequestRepository = _capaRequestRepository;
            this._auditRepository = _auditRepository;
        }

        public async Task<decimal> Handle(GetAuditComplianceRateCommand request, CancellationToken cancellationToken)
        {
            IQueryable<Data.Entities.Audit> audits = _auditRepository.All;

            // If only one of the two dates is set, no date filter is applied.
            if (request.StartDate != null && request.EndDate != null)
            {
                DateTime startDate = request.StartDate.Value.Date;
                // Moves the end to the last tick of its day so audits created at any time on
                // EndDate count, e.g. 14:00 on that day becomes 23:59:59.9999999.
                DateTime endDate = request.EndDate.Value.Date.AddDays(1).AddTicks(-1);

                audits = audits.Where(c => c.CreatedDate >= startDate && c.CreatedDate <= endDate);
            }

            int ncCount = await _nonConformanceRepository.All.Where(c => audits.Any(a => a.Id == c.AuditId)).CountAsync();
            int capaCount = await _capaRequestRepository.All.Where(c => audits.Any(a => a.Id == c.AuditId)).CountAsync();
            int auditCount = await audits.CountAsync();
            // Returning early when there are no audits avoids dividing by zero below.
            if (auditCount == 0)
                return 0;

            int totalFindings = ncCount + capaCount;

            // Casting to decimal first avoids integer division. Example: 10 audits with 3
            // non-conformances and 1 CAPA gives (10 - 4) / 10 * 100 = 60, while 12 findings would
            // give -20, which is then clamped to 0.
            decimal complianceRate = ((decimal)auditCount - totalFindings) / auditCount * 100;

            return Math.Round(complianceRate < 0 ? 0 : complianceRate, 2);

        }
    }
}
