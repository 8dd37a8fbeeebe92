/*
 * Adds a root cause to a complaint, stamped with the caller as creator and the current UTC time.
 * The handler checks that the complaint exists (404 if not), then stages and saves the new entity.
 * After saving, it loads the creator user onto the entity so the returned DTO can show who made
 * it. A save of zero or fewer rows, or any exception (which is logged), gives 500.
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
    public class AddComplaintRootCauseCommand : IRequest<ServiceResponse<ComplaintRootCauseDto>>
    {
        public Guid ComplaintId { get; set; }
        /// <summary>
        /// Optional, so a root cause may be saved with no description.
        /// </summary>
        public string? Description { get; set; }
    }

    /// <summary>
    /// Records a root cause of a complaint, made by the caller.
    /// </summary>
    public class AddComplaintRootCauseCommandHandler : IRequestHandler<AddComplaintRootCauseCommand, ServiceResponse<ComplaintRootCauseDto>>
    {
        private readonly IComplaintRootCauseRepository _complaintRootCauseRepository;
        private readonly IComplaintRepository _complaintRepository;
        private readonly IUserRepository _userRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly UserInfoToken _userInfoToken;
        private readonly ILogger<AddComplaintRootCauseCommandHandler> _logger;

        public AddComplaintRootCauseCommandHandler(IComplaintRootCauseRepository complaintRootCauseRepository, IComplaintRepository complaintRepository,
            IUserRepository userRepository, IMapper mapper, IUnitOfWork<QMSDbContext> uow, UserInfoToken userInfoToken,
            ILogger<AddComplaintRootCauseCommandHandler> logger)
        {
            _complaintRootCauseRepository = complaintRootCauseRepository;
            _complaintRepository = complaintRepository;
            _userRepository = userRepository;
            _mapper = mapper;
            _uow = uow;
            _userInfoToken = userInfoToken;
            _logger = logger;
        }

        public async Task<ServiceResponse<ComplaintRootCauseDto>> Handle(AddComplaintRootCauseCommand request, CancellationToken cancellationToken)
        {
            try
            {
                if (await _complaintRepository.FindAsync(request.ComplaintId) == null)
                {
                    return ServiceResponse<ComplaintRootCauseDto>.Return404("Complaint not found");
                }
                var entity = _mapper.Map<ComplaintRootCause>(request);
                entity.Id = Guid.NewGuid();
                // The creator always comes from the caller's token, never from the command.
                entity.CreatedById = _userInfoToken.Id;
                entity.CreatedDate = DateTime.UtcNow;
                _complaintRootCauseRepository.Add(entity);
                // Zero rows counts as failure too, since one entity was added.
                if (await _uow.SaveAsync(cancellationToken) <= 0)
                {
                    return ServiceResponse<ComplaintRootCauseDto>.Return500();
                }
                // Runs after SaveAsync and nothing is saved after it. It only fills the creator's
                // details for the returned DTO. If the lookup finds no user, the navigation stays
                // null.
                entity.CreatedBy = await _userRepository.FindAsync(entity.CreatedById);
                return ServiceResponse<ComplaintRootCauseDto>.ReturnResultWith201(_mapper.Map<ComplaintRootCauseDto>(entity));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while saving Complaint Root Cause");
                return ServiceResponse<ComplaintRootCauseDto>.Return500("Error while saving Complaint Root Cause");
            }
        }
    }
}
