/*
 * Updates a complaint investigation by Id. The handler finds it, copies the request onto it with
 * the mapper, saves and returns it as a DTO, or returns 404 when the Id is unknown.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class UpdateComplaintInvestigationCommand : IRequest<ServiceResponse<ComplaintInvestigationDto>>
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Not checked against existing users here; the value is copied as given.
        /// </summary>
        public Guid InvestigatorId { get; set; }
        /// <summary>
        /// Findings and Recommendations are non-nullable with a null! initializer, which silences
        /// the compiler warning but leaves them null until bound.
        /// </summary>
        public string Findings { get; set; } = null!;
        public string Recommendations { get; set; } = null!;
        public ComplaintStatusEnum Status { get; set; }
        public DateTime? FollowUpDate { get; set; }
        public bool ActionRequired { get; set; }
    }

    public class UpdateComplaintInvestigationCommandHandler : IRequestHandler<UpdateComplaintInvestigationCommand, ServiceResponse<ComplaintInvestigationDto>>
    {
        private readonly IComplaintInvestigationRepository _complaintInvestigationRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow;

        public UpdateComplaintInvestigationCommandHandler(IComplaintInvestigationRepository complaintInvestigationRepository, IMapper mapper, IUnitOfWork<QMSDbContext> uow)
        {
            _complaintInvestigationRepository = complaintInvestigationRepository;
            _mapper = mapper;
            _uow = uow;
        }

        /// <summary>
        /// There is no try block here, so any exception from lookup, mapping or saving propagates
        /// to the caller instead of becoming a 500 response.
        /// </summary>
        public async Task<ServiceResponse<ComplaintInvestigationDto>> Handle(UpdateComplaintInvestigationCommand request, CancellationToken cancellationToken)
        {
            var entity = await _complaintInvestigationRepository.FindAsync(request.Id);
            if (entity == null)
            {
                return ServiceResponse<ComplaintInvestigationDto>.Return404("Complaint Investigation not found");
            }
            _mapper.Map(request, entity);
            _complaintInvestigationRepository.Update(entity);
            // Only a negative save result counts as failure; zero rows still returns 200.
            if (await _uow.SaveAsync(cancellationToken) < 0)
            {
                return ServiceResponse<ComplaintInvestigationDto>.Return500();
            }
            return ServiceResponse<ComplaintInvestigationDto>.ReturnResultWith200(_mapper.Map<ComplaintInvestigationDto>(entity));
        }
    }
}
