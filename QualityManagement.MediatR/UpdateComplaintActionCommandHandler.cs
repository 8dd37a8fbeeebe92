/*
 * Updates a complaint action after checking three things: that the action exists, that the
 * referenced complaint exists and, for a finishing status, that the complaint's investigations are
 * finished. The request is mapped onto the action, a Closed status stamps the completion time, and
 * the save must affect at least one row. The responsible user is then loaded and attached so the
 * returned DTO includes that user. Any exception is logged and returned as 500.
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
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class UpdateComplaintActionCommandHandler : IRequestHandler<UpdateComplaintActionCommand, ServiceResponse<ComplaintActionDto>>
    {
        private IComplaintActionRepository _complaintActionRepository;
        private IMapper _mapper;
        private ILogger<UpdateComplaintActionCommandHandler> _logger;
        private IUnitOfWork<QMSDbContext> _uow;
        private IComplaintInvestigationRepository _complaintInvestigationRepository;
        private IUserRepository _userRepository;
        private IComplaintRepository _complaintRepository;

        public UpdateComplaintActionCommandHandler(
                            IComplaintActionRepository _complaintActionRepository, IMapper mapper, ILogger<UpdateComplaintActionCommandHandler> _logger, IUnitOfWork<QMSDbContext> _uow,
IComplaintInvestigationRepository _complaintInvestigationRepository, IUserRepository _userRepository, IComplaintRepository _complaintRepository)
        {
            this._uow = _uow;
            this._complaintActionRepository = _complaintActionRepository;
            this._mapper = mapper;
            this._logger = _logger;
            this._complaintInvestigationRepository = _complaintInvestigationRepository;
            this._userRepository = _userRepository;
            this._complaintRepository = _complaintRepository;
        }
        public async Task<ServiceResponse<ComplaintActionDto>> Handle(UpdateComplaintActionCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var entityExit = await _complaintActionRepository.All.Where(c => c.Id == request.Id).FirstOrDefaultAsync();
                if (entityExit is null)
                {
                    return ServiceResponse<ComplaintActionDto>.Return404("complaint action not found");
                }
                // Checks the complaint named in the request, not the one stored on the action.
                if (await _complaintRepository.All.Where(c => c.Id == request.ComplaintId).FirstOrDefaultAsync() is null)
                {
                    return ServiceResponse<ComplaintActionDto>.Return404("complaint not found");
                }
                if (request.Status == ComplaintStatusEnum.Done || request.Status == ComplaintStatusEnum.Closed)
                {
                    // Uses the action's stored ComplaintId and blocks on any investigation still
                    // Draft, Open, Rejected or InProgress. For example, requesting Done while one
                    // investigation is InProgress gives 409, while all Closed lets the update go
                    // on.
                    if (await _complaintInvestigationRepository.All.Where(c => c.ComplaintId == entityExit.ComplaintId && (c.Status == ComplaintStatusEnum.Draft ||
c.Status == ComplaintStatusEnum.Open || c.Status == ComplaintStatusEnum.Rejected || c.Status == ComplaintStatusEnum.InProgress))
.CountAsync() >= 1)
                    {
                        return ServiceResponse<ComplaintActionDto>.Return409("All Complaint investigation must be closed or rejected first.");
                    }
                }
                _mapper.Map(request, entityExit);
                // Only Closed stamps CompletedDate; Done passes the investigation check above but
                // leaves the date untouched here.
                if (request.Status==ComplaintStatusEnum.Closed)
                {
                    entityExit.CompletedDate = DateTime.UtcNow;
                }
                _complaintActionRepository.Update(entityExit);
                // Zero or fewer affected rows is treated as a failed update.
                if (await _uow.SaveAsync() <= 0)
                {
                    return ServiceResponse<ComplaintActionDto>.Return500();
                }
                // Loaded after saving, by the entity's ResponsibleId after mapping; if no user
                // matches, Responsible is left as it was before the DTO is built.
                var u = await _userRepository.All.FirstOrDefaultAsync(c => c.Id == entityExit.ResponsibleId);
                if (u != null)
                {
                    entityExit.Responsible = u;
                }
                return ServiceResponse<ComplaintActionDto>.ReturnResultWith200(_mapper.Map<ComplaintActionDto>(entityExit));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "error while updating comaplaint Action");
                return ServiceResponse<ComplaintActionDto>.Return500("error while updating comaplaint Action");
            }
        }
    }
}
