/*
 * Deletes a complaint type by Id. It looks the record up and answers 404 when none matches;
 * otherwise it stages the removal, saves through the unit of work and answers 200 with true. Any
 * exception, including one raised by the save, is logged and returned as a 500 with a message.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class DeleteComplaintTypeCommandHandler : IRequestHandler<DeleteComplaintTypeCommand, ServiceResponse<bool>>
    {
        IComplaintTypeRepository _complaintTypeRepository;
        IUnitOfWork<QMSDbContext> _uow;
        private readonly ILogger<DeleteComplaintTypeCommandHandler> _logger;

        public DeleteComplaintTypeCommandHandler(IComplaintTypeRepository _complaintTypeRepository, IUnitOfWork<QMSDbContext> _uow, ILogger<DeleteComplaintTypeCommandHandler> _logger)
        {
            this._complaintTypeRepository = _complaintTypeRepository;
            this._uow = _uow;
            this._logger = _logger;
        }
        public async Task<ServiceResponse<bool>> Handle(DeleteComplaintTypeCommand request, CancellationToken cancellationToken)
        {
            try
            {


                // The lookup goes through the repository's All query, so it only sees records that
                // query exposes.
                var complantType = await _complaintTypeRepository.All.FirstOrDefaultAsync(c => c.Id == request.Id);
                if (complantType == null)
                {
                    return ServiceResponse<bool>.Return404();
                }

                // The removal is only staged here; nothing changes in the store until SaveAsync
                // runs.
                _complaintTypeRepository.Remove(complantType);

                // As in the add handlers, only a negative count fails; a zero count still reports
                // success.
                if ((await _uow.SaveAsync(cancellationToken)) < 0)
                {

                    return ServiceResponse<bool>.Return500();
                }


                // The reply is always true on success; a missing record is reported through the
                // 404 above, never through false.
                return ServiceResponse<bool>.ReturnResultWith200(true);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Error while deleting ComplaintType");
                return ServiceResponse<bool>.Return500("Error while deleting ComplaintType");
            }

        }
    }
}
