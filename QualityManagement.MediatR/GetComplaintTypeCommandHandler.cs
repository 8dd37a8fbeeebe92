/*
 * Fetches one complaint category by the request's Id through the repository, maps the entity to a
 * DTO and wraps it in a service response. A missing row gives 404 with a message, and any
 * exception is logged and turned into a 500 with no message text.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Fetches one complaint category by primary key.
    /// </summary>
    public class GetComplaintTypeCommandHandler : IRequestHandler<GetComplaintTypeCommand, ServiceResponse<ComplaintTypeDto>>
    {
        IComplaintTypeRepository _complaintTypeRepository;
        IMapper _mapper;
        private readonly ILogger<GetComplaintTypeCommandHandler> _logger;

        public GetComplaintTypeCommandHandler(IComplaintTypeRepository _complaintTypeRepository, IMapper _mapper, ILogger<GetComplaintTypeCommandHandler> _logger)
        {
            this._complaintTypeRepository = _complaintTypeRepository;
            this._mapper = _mapper;
            this._logger = _logger;
        }
        /// <summary>
        /// Every outcome is returned as a ServiceResponse status rather than thrown, and the
        /// cancellation token is not passed to the lookup.
        /// </summary>
        public async Task<ServiceResponse<ComplaintTypeDto>> Handle(GetComplaintTypeCommand request, CancellationToken cancellationToken)
        {
            try
            {


                // FindAsync may return an entity already tracked by the context without querying
                // the database.
                var complaintType = await _complaintTypeRepository.FindAsync(request.Id);


                // A null result means no row has that key.
                if (complaintType == null)
                {
                    return ServiceResponse<ComplaintTypeDto>.Return404("Not Found");
                }

                // Mapping happens only after the null check, so the mapper never receives null
                // here.
                return ServiceResponse<ComplaintTypeDto>.ReturnResultWith200(_mapper.Map<ComplaintTypeDto>(complaintType));
            }
            catch (Exception ex)
            {
                // The exception is logged with its details, so callers see only the status.
                _logger.LogError(ex, " Error while Get ComplaintType");
                return ServiceResponse<ComplaintTypeDto>.Return500();
            }

        }
    }
}
