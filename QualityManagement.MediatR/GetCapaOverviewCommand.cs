/*
 * Counts CAPA requests per status for an overview, optionally limited to a range of creation
 * dates. The handler builds either a filtered or an unfiltered query, groups it by
 * CapaRequestStatus in the database, and turns each group into a name/count pair. Any exception is
 * logged and becomes an empty list.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetCapaOverviewCommand : IRequest<List<NameCountDto>>
    {
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
    }

    public class GetCapaOverviewCommandHandler : IRequestHandler<GetCapaOverviewCommand, List<NameCountDto>>
    {
        private ICapaRequestRepository _capaRequestRepository;
        private readonly ILogger<GetNonConformanceOverviewCommandHandler> _logger;
        public GetCapaOverviewCommandHandler(ICapaRequestRepository capaRequestRepository, ILogger<GetNonConformanceOverviewCommandHandler> logger)
        {
            _capaRequestRepository = capaRequestRepository;
            _logger = logger;
        }
        public async Task<List<NameCountDto>> Handle(GetCapaOverviewCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The range applies only when both dates are given; if either is missing, all
                // requests are counted. FromDate is widened to 00:00:00 and ToDate to 23:59:59 of
                // its day, so a ToDate at 09:15 still admits requests created later that evening.
                var query = request.FromDate.HasValue && request.ToDate.HasValue
                    ? _capaRequestRepository.All.Where(c => c.CreatedDate >= new DateTime(request.FromDate.Value.Year, request.FromDate.Value.Month, request.FromDate.Value.Day, 0,0,0) && c.CreatedDate <= new DateTime(request.ToDate.Value.Year, request.ToDate.Value.Month, request.ToDate.Value.Day, 23,59,59))
                    : _capaRequestRepository.All;
                // The group key is the status enum's text. A status with no requests forms no
                // group, so it is absent from the result rather than shown as zero.
                var groupedCounts = await query.GroupBy(a => a.CapaRequestStatus).Select(g => new NameCountDto { Name = g.Key.ToString(), Count = g.Count() }).ToListAsync(cancellationToken);

                return groupedCounts;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error occurred while handling GetCapaOverviewCommand");
                return new List<NameCountDto>();
            }
        }
    }
}
