/*
 * Computes the CAPA closure rate as a percentage. It loads only the status of requests that are
 * Closed or Draft, counts each group in memory, and returns closed over the sum of both, rounded
 * to two decimals. Requests in any other status count toward neither side.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR.Capa
{
    public class GetCapaClosureRateCommandHandler : IRequestHandler<GetCapaClosureRateCommand, decimal>
    {
        private readonly ICapaRequestRepository _capaRequestRepository;
      

        public GetCapaClosureRateCommandHandler(ICapaRequestRepository _capaRequestRepository)
        {
            this._capaRequestRepository = _capaRequestRepository;
        }

        public async Task<decimal> Handle(GetCapaClosureRateCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Projecting to the status alone keeps the query to one column, and both counts
                // below are taken over this in-memory list.
                var capaRecords = await this._capaRequestRepository.All
                    .Where(c => c.CapaRequestStatus == CapaRequestStatus.Closed ||
                               c.CapaRequestStatus == CapaRequestStatus.Draft)
                    .Select(c => new { CapaRequestStatus = c.CapaRequestStatus })
                    .ToListAsync();

                int closedCount = capaRecords.Count(c => c.CapaRequestStatus == CapaRequestStatus.Closed);
                int draftCount = capaRecords.Count(c => c.CapaRequestStatus == CapaRequestStatus.Draft);

                // Returns 0 when nothing is closed, which also covers an empty list where the
                // denominator would be zero.
                if (closedCount == 0)
                    return 0;

                // Casting to decimal before dividing avoids integer division; for example, 3
                // closed and 1 draft gives 3 / 4 * 100 = 75.00.
                return Math.Round((decimal)closedCount / (closedCount + draftCount) * 100, 2);
            }
            catch (Exception)
            {
                throw;
            }
           
        }
    }
}
