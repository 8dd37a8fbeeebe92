/*
 * Returns the root-cause records of one complaint, selected by the request's ComplaintId. Each
 * record is loaded with its CreatedBy navigation and mapped to ComplaintRootCauseDto. A complaint
 * with no root causes yields 200 with an empty list, and exceptions are logged and returned as a
 * 500.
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
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace QualityManagement.MediatR
{
    public class GetAllComplaintRootCauseCommandHandler : IRequestHandler<GetAllComplaintRootCauseCommand, ServiceResponse<List<ComplaintRootCauseDto>>>
    {
        IComplaintRootCauseRepository _complaintRootCauseRepository;
        /// <summary>
        /// Unlike the other handlers, this field has no leading underscore.
        /// </summary>
        IMapper mapper;
        private readonly ILogger<GetAllComplaintRootCauseCommandHandler> _logger;

        public GetAllComplaintRootCauseCommandHandler(IComplaintRootCauseRepository _complaintRootCauseRepository, IMapper _mapper,
            ILogger<GetAllComplaintRootCauseCommandHandler> _logger
            )
        {
            this._complaintRootCauseRepository = _complaintRootCauseRepository;
            this.mapper = _mapper;
            this._logger = _logger;
        }
        public async Task<ServiceResponse<List<ComplaintRootCauseDto>>> Handle(GetAllComplaintRootCauseCommand request, CancellationToken cancellationToken)
        {
            try
            {


                // Include brings the creator entity in with the same query, so mapping can read
                // its fields without a separate load. The cancellation token is not passed to
                // ToListAsync.
                var res = await _complaintRootCauseRepository.All.Include(c => c.CreatedBy).Where(c => c.ComplaintId == request.ComplaintId).ToListAsync();
                // The whole list is mapped in one call, and its order is whatever the query
                // returns, with no sorting applied.
                return ServiceResponse<List<ComplaintRootCauseDto>>.ReturnResultWith200(mapper.Map<List<ComplaintRootCauseDto>>(res));
            }
            catch (Exception exc)
            {
                // The logged text and the text returned to the caller spell "Cause" differently.
                _logger.LogError(exc, "Error while getting Complaint Root Cause.");
                return ServiceResponse<List<ComplaintRootCauseDto>>.Return500("Error while getting Complaint Root Cuase.");
            }
        }
    }
}
