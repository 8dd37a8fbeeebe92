/*
 * Creates a complaint type. It rejects a name already in use, ignoring case, then maps the request
 * to a ComplaintType, stages it and saves it through the unit of work. A successful save returns
 * 201 with the mapped DTO, and any exception is logged and returned as a 500 with a message.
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
    public class AddComplaintTypeCommandHandler : IRequestHandler<AddComplaintTypeCommand, ServiceResponse<ComplaintTypeDto>>
    {
        IComplaintTypeRepository _complaintTypeRepository;
        IMapper _mapper;
        IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<AddComplaintTypeCommandHandler> _logger;

        public AddComplaintTypeCommandHandler(IComplaintTypeRepository _complaintTypeRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<AddComplaintTypeCommandHandler> logger)
        {
            this._complaintTypeRepository = _complaintTypeRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            _logger = logger;
        }
        public async Task<ServiceResponse<ComplaintTypeDto>> Handle(AddComplaintTypeCommand request, CancellationToken cancellationToken)
        {
            try
            {


                // Lowercasing both sides makes the check case-insensitive, so "Defects" blocks
                // "DEFECTS" with a 409.
                if (await _complaintTypeRepository.All.Where(s => s.Name.ToLower() == request.Name.ToLower()).FirstOrDefaultAsync() != null)
                {
                    return ServiceResponse<ComplaintTypeDto>.Return409("ComplaintType name is already exist");
                }

                // No Id or audit field is set in this handler, unlike the complaint handler, which
                // assigns its own Id.
                var complaintType = _mapper.Map<ComplaintType>(request);




                _complaintTypeRepository.Add(complaintType);

                // Only a negative save count is treated as failure here; zero still returns 201.
                if ((await _uow.SaveAsync(cancellationToken)) < 0)
                {

                    return ServiceResponse<ComplaintTypeDto>.Return500();
                }


                // The DTO is mapped from the entity after the save, so it reflects whatever state
                // the save left on it.
                return ServiceResponse<ComplaintTypeDto>.ReturnResultWith201(_mapper.Map<ComplaintTypeDto>(complaintType));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while saving ComplaintType");
                return ServiceResponse<ComplaintTypeDto>.Return500("Error while saving ComplaintType");
            }

        }
    }
}
