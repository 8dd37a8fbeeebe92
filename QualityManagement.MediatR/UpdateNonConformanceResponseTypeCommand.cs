/*
 * Changes the name and description of an existing non-conformance response type. The handler first
 * rejects a name already used by a different record, ignoring case. It then loads the target by
 * id, copies the command onto the loaded entity with AutoMapper, marks it as updated and commits
 * through the unit of work. The answer is the mapped DTO, while a negative save count or any
 * exception becomes Return500.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using QualityManagement.Common.UnitOfWork;

namespace QualityManagement.MediatR
{
    public class UpdateNonConformanceResponseTypeCommand: IRequest<ServiceResponse<NonConformanceResponseTypeDto>>
    {
        public Guid Id { get; set; }
        public required string Name { get; set; }
        public string? Description { get; set; }
    }

    public class UpdateNonConformanceResponseTypeCommandHandler : IRequestHandler<UpdateNonConformanceResponseTypeCommand, ServiceResponse<NonConformanceResponseTypeDto>>
    {
        private readonly INonConformanceResponseTypeRepository _nonConformanceResponseTypeRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<UpdateNonConformanceResponseTypeCommandHandler> _logger;

        public UpdateNonConformanceResponseTypeCommandHandler(INonConformanceResponseTypeRepository _nonConformanceResponseTypeRepository
            , IMapper _mapper
            , IUnitOfWork<QMSDbContext> _uow
            , ILogger<UpdateNonConformanceResponseTypeCommandHandler> _logger)
        {
            this._nonConformanceResponseTypeRepository = _nonConformanceResponseTypeRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<NonConformanceResponseTypeDto>> Handle(UpdateNonConformanceResponseTypeCommand request, System.Threading.CancellationToken cancellationToken)
        {
            try
            {
                // The n.Id != request.Id clause lets a record keep or re-case its own name.
                // Renaming "Rework" to "REWORK" on the same id passes, but if another record is
                // already named "rework" the request gets Return409.
                var duplicateEntity = await _nonConformanceResponseTypeRepository.All.Where(n => n.Id != request.Id && n.Name.ToLower() == request.Name.ToLower()).FirstOrDefaultAsync();
                if (duplicateEntity != null)
                {
                    return ServiceResponse<NonConformanceResponseTypeDto>.Return409("NonConformanceResponseType name already exist");
                }
                // Because the duplicate check runs first, an unknown id combined with a name that
                // clashes with an existing record gets Return409 rather than Return404.
                var existEntity = await _nonConformanceResponseTypeRepository.FindAsync(request.Id);
                if(existEntity == null)
                {
                    return ServiceResponse<NonConformanceResponseTypeDto>.Return404();
                }
                // Map(request, existEntity) writes the command's values into the already loaded
                // instance and returns that same instance. As a result, entity and existEntity are
                // one object, and the response shows the new values.
                var entity = _mapper.Map(request, existEntity);
                _nonConformanceResponseTypeRepository.Update(entity);
                // As in the add and delete handlers, only a negative count from SaveAsync counts
                // as failure. A save that changes zero rows still returns the updated DTO.
                if (await _uow.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<NonConformanceResponseTypeDto>.Return500();
                }

                return ServiceResponse<NonConformanceResponseTypeDto>.ReturnResultWith200(_mapper.Map<NonConformanceResponseTypeDto>(entity));

            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"Error while updating NonConformanceResponseType");
                return ServiceResponse<NonConformanceResponseTypeDto>.Return500($"Error while updating NonConformanceResponseType");

            }
        }
    }
}
