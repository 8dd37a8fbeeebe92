/*
 * Adds an investigation to a complaint. It checks that the complaint exists, maps the command to a
 * new entity with a fresh id, and saves it. A missing complaint gives 404. Success gives 201 with
 * the saved investigation. Any exception is logged and answered with 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Records an investigation of a complaint.
    /// </summary>
    public class AddComplaintInvestigationCommandHandler : IRequestHandler<AddComplaintInvestigationCommand, ServiceResponse<ComplaintInvestigationDto>>
    {
        private readonly IComplaintInvestigationRepository _complaintInvestigationRepository;
        private readonly IComplaintRepository _complaintRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<AddComplaintInvestigationCommandHandler> _logger;

        public AddComplaintInvestigationCommandHandler(IComplaintInvestigationRepository complaintInvestigationRepository, IComplaintRepository complaintRepository,
            IMapper mapper, IUnitOfWork<QMSDbContext> uow, ILogger<AddComplaintInvestigationCommandHandler> logger)
        {
            _complaintInvestigationRepository = complaintInvestigationRepository;
            _complaintRepository = complaintRepository;
            _mapper = mapper;
            _uow = uow;
            _logger = logger;
        }

        public async Task<ServiceResponse<ComplaintInvestigationDto>> Handle(AddComplaintInvestigationCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Checked before anything is staged, so an unknown ComplaintId writes nothing.
                if (await _complaintRepository.FindAsync(request.ComplaintId) == null)
                {
                    return ServiceResponse<ComplaintInvestigationDto>.Return404("Complaint not found");
                }
                var entity = _mapper.Map<ComplaintInvestigation>(request);
                // Set after mapping, so the new id replaces any id the mapping wrote.
                entity.Id = Guid.NewGuid();
                _complaintInvestigationRepository.Add(entity);
                // Here zero rows also counts as failure. One entity was added, so a save that
                // reports 0 wrote nothing and answers 500.
                if (await _uow.SaveAsync(cancellationToken) <= 0)
                {
                    return ServiceResponse<ComplaintInvestigationDto>.Return500();
                }
                return ServiceResponse<ComplaintInvestigationDto>.ReturnResultWith201(_mapper.Map<ComplaintInvestigationDto>(entity));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while saving Complaint Investigation");
                return ServiceResponse<ComplaintInvestigationDto>.Return500("Error while saving Complaint Investigation");
            }
        }
    }
}
