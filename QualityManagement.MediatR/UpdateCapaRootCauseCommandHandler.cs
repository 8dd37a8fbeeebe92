/*
 * Updates a root cause. It loads the entity by Id, confirms that the referenced CapaRequest
 * exists, copies the request's values onto the loaded entity with AutoMapper, marks it updated and
 * commits through the unit of work. The reply is the updated entity mapped back to
 * CapaRootCauseDto. A missing entity or a missing CapaRequest gives 404, and a negative save count
 * or any exception gives 500.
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
    public class UpdateCapaRootCauseCommandHandler : IRequestHandler<UpdateCapaRootCauseCommand, ServiceResponse<CapaRootCauseDto>>
    {
        private readonly ICapaRootCauseRepository _capaRootCauseRepository;
        private readonly ICapaRequestRepository _capaRequestRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        /// <summary>
        /// The logger is typed with UpdateCapaRequestCommandHandler, so entries from this handler
        /// are logged under that category name.
        /// </summary>
        private readonly ILogger<UpdateCapaRequestCommandHandler> _logger;

        public UpdateCapaRootCauseCommandHandler(
            ICapaRootCauseRepository _capaRootCauseRepository, 
            ICapaRequestRepository _capaRequestRepository, 
            IMapper _mapper, 
            IUnitOfWork<QMSDbContext> _uow,
            ILogger<UpdateCapaRequestCommandHandler> _logger)
        {
            this._capaRootCauseRepository = _capaRootCauseRepository;
            this._capaRequestRepository = _capaRequestRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<CapaRootCauseDto>> Handle(UpdateCapaRootCauseCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var existEntity = await _capaRootCauseRepository.FindAsync(request.Id);
                if (existEntity is null)
                {
                    return ServiceResponse<CapaRootCauseDto>.Return404("CapaRootCause not found");
                }
                // This only tests that the CapaRequest exists. It runs before mapping, so a
                // CapaRequestId that matches no record is rejected before the entity is changed.
                var capaRequestEntity = await _capaRequestRepository.FindAsync(request.CapaRequestId);
                if (capaRequestEntity is null)
                {
                    return ServiceResponse<CapaRootCauseDto>.Return404("CapaRequest not Found");
                }

                // Map(request, existEntity) writes the request's values into the loaded instance
                // instead of creating a new one, so fields the mapping does not set keep their
                // stored values.
                existEntity = _mapper.Map(request, existEntity);

                _capaRootCauseRepository.Update(existEntity);

                var result = await _uow.SaveAsync(cancellationToken);
                // As in the delete handler, only a negative count is treated as failure.
                if (result < 0)
                {
                    return ServiceResponse<CapaRootCauseDto>.Return500();
                }
                return ServiceResponse<CapaRootCauseDto>.ReturnResultWith200(_mapper.Map<CapaRootCauseDto>(existEntity));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error while Updating CapaRootCause");
                return ServiceResponse<CapaRootCauseDto>.Return500("Error while Updating CapaRootCause");
            }
        }
    }
}
