/*
 * Lists every complaint type with no filter or paging and maps the result to ComplaintTypeDto. An
 * empty table gives 200 with an empty list. Any exception is logged and answered with a 500 that
 * carries no message.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace QualityManagement.MediatR
{
    public class GetAllComplaintsCommandHandler : IRequestHandler<GetAllComplaintsCommand, ServiceResponse<List<ComplaintTypeDto>>>
    {
        IComplaintTypeRepository _complaintTypeRepository;
        IMapper _mapper;
        private readonly ILogger<GetAllComplaintsCommandHandler> _logger;

        public GetAllComplaintsCommandHandler(IComplaintTypeRepository _complaintTypeRepository, IMapper _mapper, ILogger<GetAllComplaintsCommandHandler> _logger)
        {
            this._complaintTypeRepository = _complaintTypeRepository;
            this._mapper = _mapper;
            this._logger = _logger;
        }
        public async Task<ServiceResponse<List<ComplaintTypeDto>>> Handle(GetAllComplaintsCommand request, CancellationToken cancellationToken)
        {
            try
            {


                // The cancellation token is passed here, so a cancelled request surfaces as an
                // exception and ends in the catch below.
                var complaintTypes = await _complaintTypeRepository.All.ToListAsync(cancellationToken);
                return ServiceResponse<List<ComplaintTypeDto>>.ReturnResultWith200(_mapper.Map<List<ComplaintTypeDto>>(complaintTypes));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while get All Complaints");
                // This is the plain 500 with no message, unlike the other handlers, which pass
                // error text.
                return ServiceResponse<List<ComplaintTypeDto>>.Return500();
            }
        }
    }
}
