/*
 * Looks up a single stored log entry by its Id through the NLog repository and maps it to NLogDto
 * with AutoMapper. A found entry comes back wrapped in a 200 response. A missing entry yields a
 * 404 response instead of an exception, so callers branch on the response status.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR.NLogs
{
    public class GetLogQueryHandler : IRequestHandler<GetLogQuery, ServiceResponse<NLogDto>>
    {
        private INLogRepository nLogRepository;
        private IMapper mapper;
        public GetLogQueryHandler(INLogRepository _nLogRepository, IMapper _mapper)
        {
            nLogRepository = _nLogRepository;
            mapper = _mapper;
        }
        public async Task<ServiceResponse<NLogDto>> Handle(GetLogQuery request, CancellationToken cancellationToken)
        {
            var result = await nLogRepository.FindAsync(request.Id);
            // A null result means no entry matched the Id, which selects the 404 branch.
            if (result != null)
            {
                return ServiceResponse<NLogDto>.ReturnResultWith200(mapper.Map<NLogDto>(result));
            }
            else
            {
                return ServiceResponse<NLogDto>.Return404();
            }
        }

    }
}
