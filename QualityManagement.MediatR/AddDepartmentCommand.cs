/*
 * Creates a department from a name and an optional description. The handler first rejects a name
 * that already exists, ignoring letter case. It then maps the command onto a Department entity,
 * stages it in the repository and commits it through the unit of work. Finally it maps the saved
 * entity back to a DepartmentDto for a 201 response. Any exception is logged and becomes a 500
 * response, and the validator rejects an empty name.
 */
using AutoMapper;
using FluentValidation;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class AddDepartmentCommand : IRequest<ServiceResponse<DepartmentDto>>
    {
        public required string Name { get; set; }
        public string? Description { get; set; }
    }

    public class AddDepartmentCommandHandler : IRequestHandler<AddDepartmentCommand, ServiceResponse<DepartmentDto>>
    {
        private IDepartmentRepository _departmentRepository;
        private IMapper _mapper;
        private IUnitOfWork<QMSDbContext> _uow;
        private ILogger<AddDepartmentCommandHandler> _logger;

        public AddDepartmentCommandHandler(IDepartmentRepository _departmentRepository, IMapper _mapper, IUnitOfWork<QMSDbContext> _uow, ILogger<AddDepartmentCommandHandler> _logger)
        {
            this._departmentRepository = _departmentRepository;
            this._mapper = _mapper;
            this._uow = _uow;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<DepartmentDto>> Handle(AddDepartmentCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Lowercasing both sides makes "Quality" and "quality" count as the same name, so
                // the second one gets a 409.
                var isDepartmentNameExist = await _departmentRepository.All.Where(d => d.Name.ToLower() == request.Name.ToLower()).FirstOrDefaultAsync();

                if (isDepartmentNameExist != null)
                {
                    return ServiceResponse<DepartmentDto>.Return409("Department name is already exist");
                }

                // AutoMapper throws here unless a map from AddDepartmentCommand to Department is
                // configured.
                Department department = _mapper.Map<Department>(request);

                // Add only stages the entity, so nothing reaches the database until SaveAsync
                // commits it below.
                _departmentRepository.Add(department);

                // Any count from zero upward counts as success, and only a negative count leads to
                // the 500 branch.
                bool result = await _uow.SaveAsync(cancellationToken) >= 0;

                return !result
                    ? ServiceResponse<DepartmentDto>.Return500()
                    : ServiceResponse<DepartmentDto>.ReturnResultWith201(_mapper.Map<DepartmentDto>(department));
            }
            catch (Exception ex)
            {
                // The exception stays in the log, and the caller sees only the fixed message
                // below.
                _logger.LogError(ex, "Error while saving Department");
                return ServiceResponse<DepartmentDto>.Return500("Error while saving Department");
            }
        }
    }

    public class AddDepartmentCommandValidator : AbstractValidator<AddDepartmentCommand>
    {
        public AddDepartmentCommandValidator()
        {
            // FluentValidation's NotEmpty fails for null, for an empty string and for a string
            // that is only whitespace.
            RuleFor(c => c.Name).NotEmpty().WithMessage("Name is Required");
        }
    }
}
