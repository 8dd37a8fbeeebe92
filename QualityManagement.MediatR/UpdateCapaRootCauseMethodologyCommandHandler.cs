/*
 * Updates an existing root cause methodology from the command while keeping names unique
 * regardless of case. Handle first rejects a name used by another methodology, then rejects an
 * unknown Id. It then copies the command onto the stored entity, saves through the unit of work
 * and returns the mapped result. Exceptions are logged and answered with a 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class UpdateCapaRootCauseMethodologyCommandHandler : IRequestHandler<UpdateCapaRootCauseMethodologyCommand, ServiceResponse<CapaRootCauseMethodologyDto>>
    {
        private ICapaRootCauseMethodologyRepository _capaRootCauseMethodologyRepository;
        private IUnitOfWork<QMSDbContext> _uow;
        private IMapper _mapper;
        private readonly ILogger<UpdateCapaRootCauseMethodologyCommandHandler> _logger;

        public UpdateCapaRootCauseMethodologyCommandHandler(ICapaRootCauseMethodologyRepository _capaRootCauseMethodologyRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, ILogger<UpdateCapaRootCauseMethodologyCommandHandler> logger)
        {
            this._capaRootCauseMethodologyRepository = _capaRootCauseMethodologyRepository;
            this._uow = _uow;
            this._mapper = _mapper;
            _logger = logger;
        }

        public async Task<ServiceResponse<CapaRootCauseMethodologyDto>> Handle(UpdateCapaRootCauseMethodologyCommand request, CancellationToken cancellationToken)
        {
            try
            {               
                // The Id != request.Id condition lets a methodology keep or recase its own name:
                // renaming Id 5 from "Fishbone" to "fishbone" passes, while taking a name already
                // held by Id 7 returns 409.
                if (await _capaRootCauseMethodologyRepository.All.Where(c => c.Id != request.Id && c.Name.ToLower() == request.Name!.ToLower()).FirstOrDefaultAsync() != null)
                { return ServiceResponse<CapaRootCauseMethodologyDto>.Return409("CapaRootCauseMethodology name is already exist"); }

                // A missing methodology is reported with 409 rather than 404. Because this check
                // runs after the name check, an unknown Id whose name is already taken reports the
                // duplicate instead.
                if (await _capaRootCauseMethodologyRepository.FindAsync(request.Id) == null)
                { return ServiceResponse<CapaRootCauseMethodologyDto>.Return409("CapaRootCauseMethodology does not exists."); }

                // Map(source, destination) writes the command's values into the loaded entity
                // instead of creating a new one, so the record that was read is the one that gets
                // updated.
                var capaRootCauseMethodology = _mapper.Map(request, await _capaRootCauseMethodologyRepository.FindAsync(request.Id));
                _capaRootCauseMethodologyRepository.Update(capaRootCauseMethodology);

                // A save that reports zero affected rows counts as failure here, unlike the add
                // handler, which rejects only negative counts.
                if (await _uow.SaveAsync(cancellationToken) <= 0)
                {
                    return ServiceResponse<CapaRootCauseMethodologyDto>.Return500();
                }

                return ServiceResponse<CapaRootCauseMethodologyDto>.ReturnResultWith201(_mapper.Map<CapaRootCauseMethodologyDto>(capaRootCauseMethodology));

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while updating CapaRootCauseMethodology.");
                return ServiceResponse<CapaRootCauseMethodologyDto>.Return500("Error while updating CapaRootCauseMethodology.");
            }
        }
    }
}
