/*
 * Computes non-conformances per hundred audits from two row counts, rounded to two decimals, and
 * returns 0 when either count is zero.
 */
namespace QualityManagement.MediatR
{
    using global::MediatR;
    using QualityManagement.Repository;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.EntityFrameworkCore;
    using QualityManagement.Data.Entities;

    public class GetNcRateCommandHandler : IRequestHandler<GetNcRateCommand, decimal>
    {
        private INonConformanceRepository _nonConformanceRepository;
        private IAuditRepository _auditRepository;

        public GetNcRateCommandHandler(INonConformanceRepository _nonConformanceRepository, IAuditRepository _auditRepository)
        {
            this._nonConformanceRepository = _nonConformanceRepository;
            this._auditRepository = _auditRepository;
        }

        public async Task<decimal> Handle(GetNcRateCommand request, CancellationToken cancellationToken)
        {
            int totalNc = await _nonConformanceRepository.All.CountAsync(); 

            int totalAudits= await _auditRepository.All.CountAsync();

            // Zero audits would divide by zero; zero non-conformances would give 0 anyway.
            if (totalAudits == 0 || totalNc == 0)
            {
                return 0;
            }

            // Casting before dividing keeps the fraction: 7 non-conformances over 3 audits gives
            // 2.3333 × 100 = 233.33, where integer division would give 200.
            return Math.Round((decimal)totalNc / totalAudits * 100,2);
        }
    }
}
