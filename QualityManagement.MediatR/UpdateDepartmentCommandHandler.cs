/*
 * Updates an existing department from a MediatR command and wraps the outcome in a
 * ServiceResponse. The handler rejects a name that another department already uses, loads the
 * department by Id, copies the command's values onto it with AutoMapper, marks it updated and
 * commits through the unit of work. Success returns the mapped DepartmentDto with 200.
 */
using System;
using System.Linq;

using System.Threading.Tasks;

using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;



using System.Threading;
using Microsoft.Extensions.Logging;

namespace QualityManagement.MediatR
{
    public class UpdateDepartmentCommandHandler : IRequestHandler<UpdateDepartmentCommand, ServiceResponse<DepartmentDto>>
    {
        private readonly IDepartmentRepository _departmentRepository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        ILogger<UpdateDepartmentCommandHandler> _logger;
        public UpdateDepartmentCommandHandler(IDepartmentRepository _departmentRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<UpdateDepartmentCommandHandler> _logger)
        {
            this._departmentRepository = _departmentRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
        }
        public async Task<ServiceResponse<DepartmentDto>> Handle(UpdateDepartmentCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The name match ignores case and skips the department being edited. For example,
                // renaming to "Quality" while another department is named "QUALITY" returns 409.
                // The check runs before the lookup, so an unknown Id with a taken name gets 409,
                // not 404.
                if (await _departmentRepository.All.Where(d => d.Id != request.Id && d.Name.ToLower() == request.Name.ToLower()).FirstOrDefaultAsync() is not null)
                    return ServiceResponse<DepartmentDto>.Return409("Department name is already exist");
                var result = await _departmentRepository.FindAsync(request.Id);

                if (result == null)
                {
                    return ServiceResponse<DepartmentDto>.Return404("Department Not Found");
                }

                // Mapping into the loaded entity overwrites its fields in place, so entity is that
                // same tracked instance.
                var entity = _mapper.Map<UpdateDepartmentCommand, Department>(request, result);

                _departmentRepository.Update(entity);

                // Only a negative count is treated as failure; zero saved rows still returns 200.
                if (await _uow.SaveAsync(cancellationToken) < 0)
                {
                    return ServiceResponse<DepartmentDto>.Return500();
                }
                return ServiceResponse<DepartmentDto>
                    .ReturnResultWith200(_mapper.Map<DepartmentDto>(entity));
            }
            catch (Exception e)
            {
                // Any exception is logged and turned into a generic 500, so callers never receive
                // the exception itself.
                _logger.LogError(e, "Error while Updating  Department");
                return ServiceResponse<DepartmentDto>
                .Return500("Error while updating Department");
            }
        }

    }
}
