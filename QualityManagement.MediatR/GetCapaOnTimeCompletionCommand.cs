/*
 * Computes the percentage of closed CAPA requests that were closed on time, rounded to two
 * decimals. A request counts as on time when its ModifiedDate is on or before its DueDate. When no
 * request qualifies, the result is 0.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Entities;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    #region Command
    /// <summary>
    /// This  Class is to take GetCapaOnTimeCompletionCommand Command
    /// </summary>
    public class GetCapaOnTimeCompletionCommand : IRequest<decimal>
    {

    }
    #endregion
    public class GetCapaOnTimeCompletionCommandHandler : IRequestHandler<GetCapaOnTimeCompletionCommand, decimal>
    {
        private ICapaRequestRepository _capaRequestRepository;
        public GetCapaOnTimeCompletionCommandHandler(ICapaRequestRepository _capaRequestRepository)
        {
            this._capaRequestRepository = _capaRequestRepository;
        }
        public async Task<decimal> Handle(GetCapaOnTimeCompletionCommand request, CancellationToken cancellationToken)
        {
            // Only three fields of the closed requests are fetched, and the count is then done in
            // memory.
            var closedCAPAs = await _capaRequestRepository.All.Where(c => c.CapaRequestStatus == CapaRequestStatus.Closed).Select(c => new { c.CapaRequestStatus, c.ModifiedDate, c.DueDate }).ToListAsync();
            int count_of_closed_CAPAs_on_Due_Date = closedCAPAs.Where(c => c.CapaRequestStatus == CapaRequestStatus.Closed && c.ModifiedDate <= c.DueDate).Count();

            // This guards the division below. No closed requests, or none on time, both give 0.
            if (count_of_closed_CAPAs_on_Due_Date == 0|| closedCAPAs.Count==0)
                return default(decimal);

            // For example, 2 on time out of 3 closed gives 66.67, and 3 out of 8 gives 37.50.
            // Math.Round uses banker's rounding at exact midpoints.
            var percentage = Math.Round((decimal)count_of_closed_CAPAs_on_Due_Date / closedCAPAs.Count * 100, 2);
            return percentage;
        }
    }
}
