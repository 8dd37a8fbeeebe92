/*
 * Updates a complaint type. It refuses a name that another type already uses, loads the target by
 * Id, copies the request onto it, marks it updated and saves. The duplicate check runs before the
 * existence check, so an unknown Id with a clashing name answers 409 rather than 404. Exceptions
 * are logged and fall through to a 500 at the end.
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
    public class UpdateComplaintTypeCommandHandler : IRequestHandler<UpdateComplaintTypeCommand, ServiceResponse<ComplaintTypeDto>>
    {
        IComplaintTypeRepository _complaintTypeRepository;
        IUnitOfWork<QMSDbContext> _uow;
        IMapper _mapper;
        private readonly ILogger<UpdateComplaintTypeCommandHandler> _logger;

        public UpdateComplaintTypeCommandHandler(IComplaintTypeRepository _complaintTypeRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, ILogger<UpdateComplaintTypeCommandHandler> logger)
        {
            this._complaintTypeRepository = _complaintTypeRepository;
            this._uow = _uow;
            this._mapper = _mapper;
            _logger = logger;
        }
        public async Task<ServiceResponse<ComplaintTypeDto>> Handle(UpdateComplaintTypeCommand request, CancellationToken cancellationToken)
        {
            try
            {


                // The record being edited is excluded from the check, so changing only the casing
                // is allowed. For example, renaming its own "defect" to "Defect" passes, while
                // taking another record's "Defect" returns 409.
                if (await _complaintTypeRepository.All.Where(c => c.Id != request.Id && c.Name.ToLower() == request.Name.ToLower()).FirstOrDefaultAsync() != null)
                {
                    return ServiceResponse<ComplaintTypeDto>.Return409("ComplaintType name is already exist");
                }
                // FindAsync looks the entity up by key and returns null when no record has that
                // Id.
                var complaintType = await _complaintTypeRepository.FindAsync(request.Id);

                if (complaintType == null)
                {
                    return ServiceResponse<ComplaintTypeDto>.Return404("ComplaintType does not exists.");
                }

                // Copies request fields onto the tracked entity in place.
                _mapper.Map(request, complaintType);

                // Update marks the entity as changed after the mapping has already written the new
                // values onto it.
                _complaintTypeRepository.Update(complaintType);

                // Here a zero count is also treated as failure, unlike the add and delete
                // handlers, which reject only negative counts.
                if ((await _uow.SaveAsync(cancellationToken)) <= 0)
                {

                    return ServiceResponse<ComplaintTypeDto>.Return500();
                }


                // A successful update answers 201, the same status the add handler uses.
                return ServiceResponse<ComplaintTypeDto>.ReturnResultWith201(_mapper.Map<ComplaintTypeDto>(complaintType));
            }
            catch (Exception ex)
            {
                // The catch only logs; control then reaches the 500 return after the try block.
                _logger.LogError(ex, "Error while updating ComplaintType.");

            }
            return ServiceResponse<ComplaintTypeDto>.Return500("Error while updating ComplaintType.");
        }
    }
}
