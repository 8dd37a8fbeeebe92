/*
 * Fetches one department by id and maps it to a DepartmentDto for a 200 response. The not-found
 * case returns early with an error response that carries a message. Exceptions are logged and
 * become a 500 response.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetDepartmentCommand : IRequest<ServiceResponse<DepartmentDto>>
    {
        public required Guid Id { get; set; }
    }
    public class GetDepartmentCommandHandler : IRequestHandler<GetDepartmentCommand, ServiceResponse<DepartmentDto>>
    {
        private IDepartmentRepository _departmentRepository;
        private IMapper _mapper;
        private ILogger<GetDepartmentCommandHandler> _logger;

        public GetDepartmentCommandHandler(IDepartmentRepository _departmentRepository, IMapper _mapper, ILogger<GetDepartmentCommandHandler> _logger)
        {
            this._departmentRepository = _departmentRepository;
            this._mapper = _mapper;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<DepartmentDto>> Handle(GetDepartmentCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // The lookup is by primary key and, unlike the list query, takes no cancellation
                // token.
                var department = await _departmentRepository.FindAsync(request.Id);

                if (department == null)
                {
                    return ServiceResponse<DepartmentDto>.Return409("Department Not Found");
                }

                // Mapping runs only on a found entity and needs a map from Department to
                // DepartmentDto.
                return ServiceResponse<DepartmentDto>.ReturnResultWith200(_mapper.Map<DepartmentDto>(department));
            }
            catch (Exception ex) 
            {
                _logger.LogError(ex, "Error while get Department");
                return ServiceResponse<DepartmentDto>.Return500();
            }
        }
    }
}
