/*
 * Updates an existing risk control from an UpdateRiskControlCommand and keeps the parent risk's
 * status in step. The stored control is loaded and overwritten with the request values through
 * AutoMapper. When the new status is Closed or Accepted, the parent risk takes that status if no
 * other control of the risk remains Open, In progress or Under review. One SaveAsync commits both
 * changes, and the result comes back as a DTO with the responsible user attached. A missing
 * control returns 404, and any exception returns a logged 500.
 */
using AutoMapper;
using FluentValidation;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto.RiskManagement;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Entities.RiskManagment;
using QualityManagement.Helper;
using QualityManagement.Repository;
using QualityManagement.Repository.RiskManagment;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR.RiskManagement
{
    /// <summary>
    /// Carries the full new state of a control: Id selects the stored record and the other fields
    /// supply its new values.
    /// </summary>
    public class UpdateRiskControlCommand : IRequest<ServiceResponse<RiskControlDto>>
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public Guid RiskId { get; set; }
        public ControlTypeEnum ControlType { get; set; }
        public DateTime ImplementationDate { get; set; }
        public DateTime? ReviewDate { get; set; }
        public RiskStatusEnum Status { get; set; }

        public Guid ResponsibleId { get; set; }
        public EffectivenessEnum Effectiveness { get; set; }


    }

    public class UpdateRiskControlCommandHandler : IRequestHandler<UpdateRiskControlCommand, ServiceResponse<RiskControlDto>>
    {
        private readonly IRiskControlRepository _riskControlRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<Domain.QMSDbContext> _uow;
        private readonly IUserRepository _userRepository;
        private readonly IRiskRepository _riskRepository;
        private readonly ILogger<AddRiskControlCommandHandler> _logger;
        public UpdateRiskControlCommandHandler(IRiskControlRepository _riskControlRepository
            , IMapper _mapper,
            IUnitOfWork<Domain.QMSDbContext> _uow,
            IUserRepository _userRepository,
            IRiskRepository _riskRepository,
            ILogger<AddRiskControlCommandHandler> _logger
            ) =>
     (this._riskControlRepository, this._mapper, this._uow, this._userRepository, this._riskRepository, this._logger) =
            (_riskControlRepository, _mapper, _uow, _userRepository, _riskRepository, _logger);

        public async Task<ServiceResponse<RiskControlDto>> Handle(UpdateRiskControlCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The stored control is fetched so that the mapper can write the request values
                // onto that same instance.
                RiskControl entityExist = await _riskControlRepository.All.Where(c => c.Id == request.Id).FirstOrDefaultAsync();
                if (entityExist == null)
                {
                    // Returns before any mapping or risk change, so an unknown id alters nothing.
                    return ServiceResponse<RiskControlDto>.Return404("risk Control not found");
                }
                // The risk lookup and the open-control check below read entityExist.RiskId after
                // this mapping has run.
                _mapper.Map(request, entityExist);
                // Only a Closed or Accepted status can carry up to the parent risk; any other
                // status leaves the risk unchanged.
                if (request.Status == RiskStatusEnum.Closed || request.Status == RiskStatusEnum.Accepted)
                {
                    var risk = await _riskRepository.All
                        .Where(c => c.Id ==  entityExist.RiskId)
                        .FirstOrDefaultAsync();
                    // The control being updated is excluded because its stored row still holds the
                    // old status until SaveAsync, and counting it would keep the risk open.
                    // Example: closing the last Open control of a risk whose other controls are
                    // all Closed gives false, so the risk becomes Closed.
                    var hasOpenControls = await _riskControlRepository.All
                 .Where(c => c.RiskId == entityExist.RiskId && c.Id != request.Id)
                 .AnyAsync(c => c.Status == RiskStatusEnum.Inprogress || c.Status == RiskStatusEnum.Open || c.Status == RiskStatusEnum.UnderReiview)
               ;
                    // If the risk id matches no risk, the risk is skipped and the control update
                    // still goes ahead.
                    if (risk is not null && !hasOpenControls)
                    {
                        risk.Status = request.Status;
                        _riskRepository.Update(risk);
                    }

                }
                _riskControlRepository.Update(entityExist);



                // This single call commits the risk status change and the control update together.
                var result = await _uow.SaveAsync(cancellationToken);

                // A negative count from SaveAsync is treated as failure and no DTO is returned.
                if (result < 0)
                {
                    return ServiceResponse<RiskControlDto>.Return500();
                }

                // The responsible user is loaded after saving so that the returned DTO carries
                // that person's details; if no user is found, the navigation stays unset.
                var responsibleBy = await _userRepository.All.FirstOrDefaultAsync(c => c.Id == entityExist.ResponsibleId);
                if (responsibleBy != null)
                {
                    entityExist.ResponsibleBy = responsibleBy;
                }

                return ServiceResponse<RiskControlDto>.ReturnResultWith201(_mapper.Map<RiskControlDto>(entityExist));
            }
            catch (Exception ex)
            {
                // The exception is logged with its details, while the caller gets only the generic
                // message below.
                _logger.LogError(ex, "Error while updating RiskControl");
                return ServiceResponse<RiskControlDto>.Return500("Error while updating RiskControl");
            }
        }
    }
}
