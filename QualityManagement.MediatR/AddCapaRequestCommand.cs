/*
 * Creates a CAPA request. The handler rejects a title that already exists in any letter case, maps
 * the command to a CapaRequest with a fresh Id and a generated reference number, and forces its
 * status to Draft. It also writes a matching CapaRequestLog entry stamped with the current user
 * and the UTC time. Both rows are added before one SaveAsync call, and the saved request is mapped
 * back to a CapaRequestDto for a 201 response; any exception is logged and turned into a 500
 * response.
 */
using AutoMapper;
using FluentValidation;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    #region Command
    /// <summary>
    /// This  Class is to take AddCapaRequestCommand Command
    /// </summary>
    public class AddCapaRequestCommand : IRequest<ServiceResponse<CapaRequestDto>>
    {
        /// <summary>
        /// Compared case-insensitively against stored titles; a match ends the request with 409.
        /// </summary>
        public string Title { get; set; }
        public string Description { get; set; }
        public Guid? RaisedById { get; set; }
        public Guid? NonConformanceId { get; set; }
        public Guid? AuditId { get; set; }
        public Guid? AuditResponseId { get; set; }
        /// <summary>
        /// Ignored when saving: the handler always overwrites the mapped status with Draft.
        /// </summary>
        public CapaRequestStatus CapaRequestStatus { get; set; }
        public CapaRequestPriority Priority { get; set; }
        public DateTime? DueDate { get; set; }

    }
    #endregion

    /// <summary>
    /// This is Class for AddCapaRequestCommandHandler that Handles AddCapaRequestCommand
    /// </summary>
    public class AddCapaRequestCommandHandler : IRequestHandler<AddCapaRequestCommand, ServiceResponse<CapaRequestDto>>
    {

        private readonly ICapaRequestRepository _capaRequestRepository;
        private readonly ICapaRequestLogRepository _capaRequestLogRepository;
        /// <summary>
        /// Supplies the Id written as CreatedBy on the log entry.
        /// </summary>
        private readonly UserInfoToken _userInfoToken;
        private readonly IMapper _mapper;
        /// <summary>
        /// Commits the request and its log entry together in one SaveAsync call.
        /// </summary>
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<AddCapaRequestCommandHandler> _logger;

        /// <summary>
        /// Constructor of this handler 
        /// </summary>
        /// <param name="_capaRequestRepository"></param>
        /// <param name="_capaRequestLogRepository"></param>
        /// <param name="userInfoToken"></param>
        /// <param name="_mapper"></param>
        /// <param name="_uow"></param>
        /// <param name="_logger"></param>
        public AddCapaRequestCommandHandler(ICapaRequestRepository _capaRequestRepository, ICapaRequestLogRepository _capaRequestLogRepository,
           UserInfoToken userInfoToken, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<AddCapaRequestCommandHandler> _logger)
        {
            this._capaRequestRepository = _capaRequestRepository;
            this._capaRequestLogRepository = _capaRequestLogRepository;
            this._userInfoToken = userInfoToken;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
        }

        /// <summary>
        ///  This Handle method is used to add new CapaRequest.
        /// </summary>
        /// <param name="request">It contains a AddCapaRequestCommand object.</param>
        /// <param name="cancellationToken"></param>
        /// <returns>returns CapaRequestDto of the CapaRequest</returns>

        public async Task<ServiceResponse<CapaRequestDto>> Handle(AddCapaRequestCommand request, CancellationToken cancellationToken)
        {

            try
            {

                //check for existing CapaRequest with the same title
                var existingCapaRequest = await _capaRequestRepository.All.Where(c => c.Title.ToLower() == request.Title.ToLower()).FirstOrDefaultAsync();
                // Both sides are lowercased, so "Audit" and "AUDIT" count as the same title and
                // the second one gets 409.
                if (existingCapaRequest != null)
                {
                    return ServiceResponse<CapaRequestDto>.Return409("CapaRequest title already exist");
                }

                var input = _mapper.Map<CapaRequest>(request);
                input.Id = Guid.NewGuid();

                //Generate CAPA Number
                var referenceNoResult = await _capaRequestRepository.GenerateCapaNumberAsync();
                input.ReferenceNo = referenceNoResult;
                // Set before the log is mapped, so the log entry is built from the final Draft
                // entity with its ReferenceNo; the incoming CapaRequestStatus is discarded.
                input.CapaRequestStatus = CapaRequestStatus.Draft;

                //save the value in capa request audit trail table
                var auditTrail = _mapper.Map<CapaRequestLog>(input);
                // The log row gets its own new key, separate from the request's Id.
                auditTrail.Id = Guid.NewGuid();
                auditTrail.CreatedBy = _userInfoToken.Id;
                auditTrail.CreatedDate = DateTime.UtcNow;
                auditTrail.LogStatus = LogStatus.Draft;

                _capaRequestRepository.Add(input);
                _capaRequestLogRepository.Add(auditTrail);
                // Nothing is written until this call; a negative count yields 500, while zero or
                // more continues to the 201 result.
                var result = await _uow.SaveAsync(cancellationToken);
                if (result < 0)
                {
                    return ServiceResponse<CapaRequestDto>.Return500();
                }
                // Maps from the entity, not the command, so the response carries the generated Id,
                // ReferenceNo and Draft status.
                return ServiceResponse<CapaRequestDto>.ReturnResultWith201(_mapper.Map<CapaRequestDto>(input));
            }
            catch (Exception ex)
            {
                // Covers failures from the title query, number generation, mapping and save alike;
                // the caller sees only the generic 500 message.
                _logger.LogError(ex, "Error while saving CapaRequest");
                return ServiceResponse<CapaRequestDto>.Return500("Error while saving CapaRequest");
            }
        }
    }
}
