/*
 * Updates an existing CAPA request and records its new state in a log row. The handler checks, in
 * order, that the request exists, that no other request has the same title ignoring case, and, for
 * a closing status, that no open actions or pending reviews remain. Each failed check returns 404
 * or 409 early, and nothing is written. Otherwise it copies the command onto the tracked entity,
 * builds the log from the merged entity, saves both in one unit of work, and attaches the raising
 * user before mapping the reply.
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
    /// <summary>
    /// Id selects the request to change and also excludes that request from the duplicate-title
    /// check.
    /// </summary>
    public class UpdateCapaRequestCommand : IRequest<ServiceResponse<CapaRequestDto>>
    {
        public Guid Id { get; set; }
        public string ReferenceNo { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public Guid? RaisedById { get; set; }
        public Guid? NonConformanceId { get; set; }
        public Guid? AuditId { get; set; }
        public Guid? AuditResponseId { get; set; }
        public CapaRequestStatus CapaRequestStatus { get; set; }
        public CapaRequestPriority Priority { get; set; }
        public DateTime? DueDate { get; set; }
    }
    public class UpdateCapaRequestCommandHandler : IRequestHandler<UpdateCapaRequestCommand, ServiceResponse<CapaRequestDto>>
    {
        private ICapaRequestRepository _capaRequestRepository;
        private ICapaRequestLogRepository _capaRequestLogRepository;
        private IUserRepository _userRepository;
        private IMapper _mapper;
        private IUnitOfWork<QMSDbContext> _uow;
        private ILogger<QMSDbContext> _logger;
        private readonly ICapaActionRepository _capaActionRepository;
        private readonly ICapaReviewRepository _capaReviewRepository;
        /// <summary>
        /// This is the current caller's identity; its Id is stamped on the log row as the creator.
        /// </summary>
        private readonly UserInfoToken _userInfoToken;

        public UpdateCapaRequestCommandHandler(ICapaRequestRepository _capaRequestRepository, ICapaRequestLogRepository _capaRequestLogRepository, UserInfoToken userInfoToken, IUserRepository _userRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<QMSDbContext> _logger, ICapaActionRepository _capaActionRepository, ICapaReviewRepository _capaReviewRepository)
        {
            this._capaRequestRepository = _capaRequestRepository;
            this._capaRequestLogRepository = _capaRequestLogRepository;
            this._userRepository = _userRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
            this._capaActionRepository = _capaActionRepository;
            this._capaReviewRepository = _capaReviewRepository;
            this._userInfoToken = userInfoToken;
        }

        public async Task<ServiceResponse<CapaRequestDto>> Handle(UpdateCapaRequestCommand request, CancellationToken cancellationToken)
        {
            try
            {

                var existEntity = await _capaRequestRepository.All.Where(c => c.Id == request.Id).FirstOrDefaultAsync();
                if (existEntity == null)
                {
                    return ServiceResponse<CapaRequestDto>.Return404("CapaRequest not  found");
                }
                // The title check compares lowercased values and skips the request being updated.
                // So a request can keep its own title in a different case, but matching another
                // request's title returns 409. A null Title throws here and ends in the 500
                // response.
                var is_exist_name = await _capaRequestRepository.All.Where(c => c.Id != request.Id && c.Title.ToLower() == request.Title.ToLower()).FirstOrDefaultAsync();
                if (is_exist_name != null)
                {
                    return ServiceResponse<CapaRequestDto>.Return409("Title already exist");
                }
                // Closed, Rejected and Cancelled end the request, so they require its actions and
                // reviews to be settled first. Any other status skips both counts.
                if (request.CapaRequestStatus == CapaRequestStatus.Closed || request.CapaRequestStatus == CapaRequestStatus.Rejected || request.CapaRequestStatus == CapaRequestStatus.Cancelled)
                {
                    int openActionCount = await  _capaActionRepository.All.Where(c => c.CapaRequestId == existEntity.Id && (c.Status == CapaActionStatus.InProgress || c.Status == CapaActionStatus.NotStarted || c.Status == CapaActionStatus.Blocked)).CountAsync();
                    int pendingReviewCount =await _capaReviewRepository.All.Where(c => c.CapaRequestId == existEntity.Id && c.Status == CapaReviewStatus.Pending).CountAsync();
                    // Open actions are reported before pending reviews, so when both exist the
                    // caller sees only the message about actions.
                    if (openActionCount >= 1)
                    {
                        return ServiceResponse<CapaRequestDto>.Return409("All CAPA actions must be completed or rejected first.");
                    }
                    if (pendingReviewCount >= 1)
                    {
                        return ServiceResponse<CapaRequestDto>.Return409("All CAPA reviews must be approved or rejected first.");
                    }
                    
                }
                
                // The command is merged into the tracked entity before the log is built, so the
                // log holds the updated values rather than the old ones.
                existEntity = _mapper.Map(request, existEntity);

                var log = _mapper.Map<CapaRequestLog>(existEntity);
                // The log gets a fresh key so each update adds its own row.
                log.Id=Guid.NewGuid();
                log.CreatedBy = _userInfoToken.Id;
                log.LogStatus = LogStatus.Updated;
                _capaRequestRepository.Update(existEntity);
                _capaRequestLogRepository.Add(log);
                // A single SaveAsync commits the entity update and the log row together; a
                // negative result is treated as failure.
                if (await _uow.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<CapaRequestDto>.Return500();
                }
                // RaisedBY is loaded after saving only to fill in the DTO. If no user matches
                // RaisedById, the navigation keeps whatever the mapping left.
                var user = await _userRepository.All.Where(c => c.Id == request.RaisedById).FirstOrDefaultAsync();
                if (user != null)
                {
                    existEntity.RaisedBY = user;
                }

                return ServiceResponse<CapaRequestDto>.ReturnResultWith200(_mapper.Map<CapaRequestDto>(existEntity));

                
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while updating CapaRequest");
                return ServiceResponse<CapaRequestDto>.Return500("Error while updating CapaRequest");

            }
        }

     
    }
}
