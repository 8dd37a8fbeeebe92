/*
 * Returns every department as a list of DTOs. The handler loads the whole repository set and maps
 * it with AutoMapper. If there are no rows, the result is an empty list with a 200. Any exception
 * is logged and becomes a 500 response with no message.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllDepartmentCommand : IRequest<ServiceResponse<List<DepartmentDto>>>
    {
    }
    public class GetAllDepartmentCommandHandler : IRequestHandler<GetAllDepartmentCommand, ServiceResponse<List<DepartmentDto>>>
    {
        private IDepartmentRepository _departmentRepository;
        private IMapper _mapper;
        private ILogger<GetAllDepartmentCommandHandler> _logger;

        public GetAllDepartmentCommandHandler(IDepartmentRepository _departmentRepository, IMapper _mapper, ILogger<GetAllDepartmentCommandHandler> _logger)
        {
            this._departmentRepository = _departmentRepository;
            this._mapper = _mapper;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<List<DepartmentDto>>> Handle(GetAllDepartmentCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // This loads all rows with no filter or paging, and the cancellation token lets
                // the query stop early.
                var departments = await _departmentRepository.All.ToListAsync(cancellationToken);
                return ServiceResponse<List<DepartmentDto>>.ReturnResultWith200(_mapper.Map<List<DepartmentDto>>(departments));
            }
            catch (Exception ex) 
            {
                _logger.LogError(ex, "Error while Get all Department");
                // Unlike the add and delete handlers, no message is passed here, so the response
                // carries the helper's default.
                return ServiceResponse<List<DepartmentDto>>.Return500();
            }
        }
    }
}
