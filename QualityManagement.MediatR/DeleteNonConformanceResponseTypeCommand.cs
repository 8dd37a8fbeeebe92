/*
 * Deletes one non-conformance response type by id. The handler looks up the record and answers
 * Return404 when nothing matches. Otherwise it removes the record and commits through the unit of
 * work. A negative save count or any thrown exception becomes Return500, and success returns true.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using QualityManagement.Common.UnitOfWork;

namespace QualityManagement.MediatR
{
    public class DeleteNonConformanceResponseTypeCommand: IRequest<ServiceResponse<bool>>
    {
        public required Guid Id { get; set; }
    }

    public class DeleteNonConformanceResponseTypeCommandHandler : IRequestHandler<DeleteNonConformanceResponseTypeCommand, ServiceResponse<bool>>
    {
        private readonly INonConformanceResponseTypeRepository _nonConformanceResponseTypeRepository;
        private readonly ILogger<DeleteNonConformanceResponseTypeCommandHandler> _Logger;
        private readonly IUnitOfWork<QMSDbContext> _uow;

        public DeleteNonConformanceResponseTypeCommandHandler(INonConformanceResponseTypeRepository _nonConformanceResponseTypeRepository
            , ILogger<DeleteNonConformanceResponseTypeCommandHandler> _Logger
            , IUnitOfWork<QMSDbContext> _uow)
        {
            this._nonConformanceResponseTypeRepository = _nonConformanceResponseTypeRepository; ;
            this._Logger = _Logger;
            this._uow = _uow;
        }

        public async Task<ServiceResponse<bool>> Handle(DeleteNonConformanceResponseTypeCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The lookup uses the command's Id only. An id that matches no record yields null
                // and takes the not-found branch, so nothing is removed or saved.
                var entity = await _nonConformanceResponseTypeRepository.FindAsync(request.Id);
                if (entity == null)
                {
                    return ServiceResponse<bool>.Return404();
                }
                // Remove only marks the entity for deletion. The row remains in the database until
                // the SaveAsync call below commits the change.
                _nonConformanceResponseTypeRepository.Remove(entity);
                if (await _uow.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<bool>.Return500();
                }
                return ServiceResponse<bool>.ReturnResultWith200(true);
            }
            catch (Exception ex)
            {
                // Failures from the lookup, the removal or the commit all arrive here. Their
                // details are logged, while the caller gets Return500 with a fixed message rather
                // than a false value.
                _Logger.LogError(ex, $"Error while Deleting NonConformanceResponseType");
                return ServiceResponse<bool>.Return500($"Error while Deleting NonConformanceResponseType");

            }
        }
    }
}
