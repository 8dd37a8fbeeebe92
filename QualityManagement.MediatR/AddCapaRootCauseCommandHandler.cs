/*
 * Creates a root cause record under an existing CAPA request and returns it as a DTO with its
 * methodology and creator filled in. Handle checks that the parent request exists, maps the
 * command onto a new entity and stamps the creation fields from the current user token. It then
 * saves through the unit of work and loads the related methodology and user so the mapped result
 * carries them. Any thrown exception is logged and turned into a 500 response.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class AddCapaRootCauseCommandHandler : IRequestHandler<AddCapaRootCauseCommand, ServiceResponse<CapaRootCauseDto>>
    {
        private ICapaRootCauseRepository _capaRootCauseRepository;
        private ICapaRequestRepository _capaRequestRepository;
        private ICapaRootCauseMethodologyRepository _capaRootCauseMethodologyRepository;
        private IUserRepository _userRepository;
        /// <summary>
        /// Identity of the calling user; its Id becomes the CreatedById of each new root cause.
        /// </summary>
        private UserInfoToken _userInfoToken;
        private IMapper _mapper;
        private IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<AddCapaRootCauseCommandHandler> _logger;

        public AddCapaRootCauseCommandHandler(ICapaRootCauseRepository _capaRootCauseRepository, ICapaRequestRepository _capaRequestRepository, ICapaRootCauseMethodologyRepository _capaRootCauseMethodologyRepository, IUserRepository _userRepository, UserInfoToken userInfoToken, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<AddCapaRootCauseCommandHandler> _logger)
        {
            this._capaRootCauseRepository = _capaRootCauseRepository;
            this._capaRequestRepository = _capaRequestRepository;
            this._capaRootCauseMethodologyRepository = _capaRootCauseMethodologyRepository;
            this._userRepository = _userRepository;
            _userInfoToken = userInfoToken;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<CapaRootCauseDto>> Handle(AddCapaRootCauseCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The parent CAPA request must exist; otherwise nothing is added and a 404 is
                // returned.
                if (await _capaRequestRepository.FindAsync(request.CapaRequestId) == null) { return ServiceResponse<CapaRootCauseDto>.Return404("CapaRootCause not found"); }

                var capaRootCause = _mapper.Map<CapaRootCause>(request);
                // The creation fields are set after mapping, so they overwrite whatever the
                // mapping produced for them.
                capaRootCause.CreatedDate = DateTime.UtcNow;
                capaRootCause.CreatedById = _userInfoToken.Id;

                _capaRootCauseRepository.Add(capaRootCause);
                var response = await _uow.SaveAsync(cancellationToken);
                // Only a negative save count is treated as failure; a count of zero falls through
                // to the success path.
                if (response < 0)
                {
                    return ServiceResponse<CapaRootCauseDto>.Return500();
                }

                // The navigation properties are attached after the save so the returned DTO can
                // include the methodology and creator. If a lookup finds nothing, that property is
                // left as the mapper set it; for example, a MethodologyId with no matching row
                // still yields a 201, just without the methodology.
                var capaRootCauseMethodology = await _capaRootCauseMethodologyRepository.All.Where(c => c.Id == request.MethodologyId).FirstOrDefaultAsync();
                if (capaRootCauseMethodology != null)
                {
                    capaRootCause.CapaRootCauseMethodology = capaRootCauseMethodology;
                }
                var createdBy = await _userRepository.All.Where(c => c.Id == capaRootCause.CreatedById).FirstOrDefaultAsync();
                if (createdBy != null)
                {
                    capaRootCause.CreatedBy = createdBy;
                }

                return ServiceResponse<CapaRootCauseDto>.ReturnResultWith201(_mapper.Map<CapaRootCauseDto>(capaRootCause));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while saving CapaRootCause");
                return ServiceResponse<CapaRootCauseDto>.Return500("Error while saving CapaRootCause");
            }
        }
    }
}
