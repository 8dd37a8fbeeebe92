/*
 * Returns non-conformance log entries. The handler passes the command's NonConformanceLogResource
 * unchanged to the repository's GetNonConformanceLogs and returns the resulting
 * NonConformanceLogList directly.
 */
using MediatR;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetNonConformanceLogListCommand : IRequest<NonConformanceLogList>
    {
        public NonConformanceLogResource NonConformanceLogResource { get; set; }
    }

    public class GetNonConformanceLogListCommandHandler : IRequestHandler<GetNonConformanceLogListCommand, NonConformanceLogList>
    {
        private readonly INonConformanceLogRepository _nonConformanceLogRepository;

        public GetNonConformanceLogListCommandHandler(INonConformanceLogRepository _nonConformanceLogRepository)
        {
            this._nonConformanceLogRepository = _nonConformanceLogRepository;
        }
        /// <summary>
        /// There is no null check or try/catch here. A null resource is forwarded as it is, and any
        /// exception from the repository reaches the caller instead of becoming a ServiceResponse.
        /// </summary>
        public async Task<NonConformanceLogList> Handle(GetNonConformanceLogListCommand request, CancellationToken cancellationToken)
        {
            return await _nonConformanceLogRepository.GetNonConformanceLogs(request.NonConformanceLogResource);
        }
    }
}
