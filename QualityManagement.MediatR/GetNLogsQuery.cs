/*
 * Fetches a list of NLog entries by passing the query's NLogResource straight to the log
 * repository's GetNLogsAsync. The resulting NLogList is returned unchanged, with no try/catch and
 * no ServiceResponse wrapping, so repository exceptions reach the caller.
 */
using MediatR;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetNLogsQuery : IRequest<NLogList>
    {
        public NLogResource NLogResource { get; set; }
    }

    public class GetNLogsQueryHandler :IRequestHandler<GetNLogsQuery, NLogList>
    {
        private readonly INLogRepository _nLogRepository;

        public GetNLogsQueryHandler(INLogRepository _nLogRepository)
        {
            this._nLogRepository = _nLogRepository;
        }
        public async Task<NLogList> Handle(GetNLogsQuery request, CancellationToken cancellationToken)
        {
            return await _nLogRepository.GetNLogsAsync(request.NLogResource);
        }
    }
}
