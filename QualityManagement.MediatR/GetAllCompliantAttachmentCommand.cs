/*
 * Lists every attachment belonging to a complaint, mapped to DTOs and returned with 200. An
 * unknown complaint id, or one with no attachments, gives an empty list with 200 rather than 404.
 * Exceptions are logged together with the complaint id and returned as 500 with a generic message.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetAllComplaintAttachmentCommand : IRequest<ServiceResponse<List<ComplaintAttachmentDto>>>
    {
        public Guid ComplaintId { get; set; }
    }

    public class GetAllComplaintAttachmentCommandHandler : IRequestHandler<GetAllComplaintAttachmentCommand, ServiceResponse<List<ComplaintAttachmentDto>>>
    {
        private IComplaintAttchmentRepository _complaintAttchmentRepository;
        private IMapper _mapper;
        private ILogger<GetAllComplaintAttachmentCommandHandler> logger;

        public GetAllComplaintAttachmentCommandHandler(IComplaintAttchmentRepository _complaintAttchmentRepository, IMapper _mapper, ILogger<GetAllComplaintAttachmentCommandHandler> _logger)
        {
            this._complaintAttchmentRepository = _complaintAttchmentRepository;
            this._mapper = _mapper;
            logger = _logger;
        }

        public async Task<ServiceResponse<List<ComplaintAttachmentDto>>> Handle(GetAllComplaintAttachmentCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The filter is only on ComplaintId. No ordering is applied, and no check is made
                // that the attachments' chunks exist.
                var result = await _complaintAttchmentRepository.All.Where(d => d.ComplaintId == request.ComplaintId).ToListAsync();
                return ServiceResponse<List<ComplaintAttachmentDto>>.ReturnResultWith200(_mapper.Map<List<ComplaintAttachmentDto>>(result));
            }
            catch (Exception ex)
            {
                // The structured log property named CapaRequestId holds the complaint id.
                logger.LogError(ex, "Error occurred while getting Complaint attachment by capa request ID: {CapaRequestId}", request.ComplaintId);
                return ServiceResponse<List<ComplaintAttachmentDto>>.Return500("An error occurred while processing the request.");
            }
        }
    }
}
