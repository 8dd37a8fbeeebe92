/*
 * MediatR request and handler that list the investigations recorded against one complaint. The
 * handler filters the investigation repository by complaint id, maps the entities to
 * ComplaintInvestigationDto with AutoMapper and wraps them in a 200 response.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllComplaintInvetigationCommand : IRequest<ServiceResponse<List<ComplaintInvestigationDto>>>
    {
        /// <summary>
        /// Only investigations whose ComplaintId equals this value are returned.
        /// </summary>
        public Guid ComplaintId { get; set; }
    }

    /// <summary>
    /// Every investigation of one complaint.
    /// </summary>
    public class GetAllComplaintInvetigationCommandHandler : IRequestHandler<GetAllComplaintInvetigationCommand, ServiceResponse<List<ComplaintInvestigationDto>>>
    {
        private readonly IComplaintInvestigationRepository _complaintInvestigationRepository;
        private readonly IMapper _mapper;

        public GetAllComplaintInvetigationCommandHandler(IComplaintInvestigationRepository complaintInvestigationRepository, IMapper mapper)
        {
            _complaintInvestigationRepository = complaintInvestigationRepository;
            _mapper = mapper;
        }

        public async Task<ServiceResponse<List<ComplaintInvestigationDto>>> Handle(GetAllComplaintInvetigationCommand request, CancellationToken cancellationToken)
        {
            // No ordering is applied. An unknown or empty complaint id returns an empty list with
            // status 200, not a 404.
            var investigations = await _complaintInvestigationRepository.All.Where(c => c.ComplaintId == request.ComplaintId).ToListAsync(cancellationToken);
            return ServiceResponse<List<ComplaintInvestigationDto>>.ReturnResultWith200(_mapper.Map<List<ComplaintInvestigationDto>>(investigations));
        }
    }
}
