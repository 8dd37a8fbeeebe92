/*
 * MediatR request and handler for complaint logs. The handler forwards the ComplaintLogResource
 * unchanged to the complaint-log repository's GetComplaintLog and returns the resulting
 * ComplaintLogList directly, with no mapping or ServiceResponse wrapper.
 */
using MediatR;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetComplaintLogListCommand : IRequest<ComplaintLogList>
    {
        public ComplaintLogResource ComplaintLogResource { get; set; }
    }

    public class GetComplaintLogListCommandHandler : IRequestHandler<GetComplaintLogListCommand, ComplaintLogList>
    {
        private readonly IComplaintLogRepository _complaintLogRepository;

        public GetComplaintLogListCommandHandler(IComplaintLogRepository complaintLogRepository)
        {
            _complaintLogRepository = complaintLogRepository;
        }

        public async Task<ComplaintLogList> Handle(GetComplaintLogListCommand request, CancellationToken cancellationToken)
        {
            return await _complaintLogRepository.GetComplaintLog(request.ComplaintLogResource);
        }
    }
}
