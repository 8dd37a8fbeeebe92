/*
 * Deletes a department by its id. The handler looks the entity up, returns 404 if it is absent,
 * and otherwise stages its removal and commits it through the unit of work. Errors are logged and
 * become a 500 response.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class DeleteDepartmentCommand : IRequest<ServiceResponse<bool>>
    {
        public required Guid Id { get; set; }
    }
    public class DeleteDepartmentCommandHandler : IRequestHandler<DeleteDepartmentCommand, ServiceResponse<bool>>
    {
        private IDepartmentRepository _departmentRepository;
        private ILogger<DeleteDepartmentCommandHandler> _logger;
        private IUnitOfWork<QMSDbContext> _uow;

        public DeleteDepartmentCommandHandler(IDepartmentRepository _departmentRepository, ILogger<DeleteDepartmentCommandHandler> _logger, IUnitOfWork<QMSDbContext> _uow)
        {
            this._departmentRepository = _departmentRepository;
            this._logger = _logger;
            this._uow = _uow;
        }

        public async Task<ServiceResponse<bool>> Handle(DeleteDepartmentCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // FindAsync looks the department up by primary key, so Id must match the key
                // stored for it.
                var department = await _departmentRepository.FindAsync(request.Id);

                // Returning here means nothing is staged or saved when the id is unknown.
                if (department == null)
                {
                    return ServiceResponse<bool>.Return404();
                }

                // Remove only marks the entity for deletion, and the row is deleted by the
                // SaveAsync call that follows.
                _departmentRepository.Remove(department);

                // As in the add handler, any non-negative count counts as success.
                bool result = await _uow.SaveAsync(cancellationToken) >= 0;

                return !result
                    ? ServiceResponse<bool>.Return500()
                    : ServiceResponse<bool>.ReturnResultWith200(true);
            }
            catch (Exception ex)
            {
                // The logged message differs in case from the one returned, so search logs for
                // "Deleting Department".
                _logger.LogError(ex, "Error while Deleting Department");
                return ServiceResponse<bool>.Return500("Error While Deleting Department");
            }
        }
    }
}
