/*
 * Creates a page from a name and an order. The validator requires a non-empty name. The handler
 * rejects a name that another page already holds, maps the command to a new Page entity, saves it
 * through the unit of work and returns the saved entity mapped to a PageDto.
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
    public class AddPageCommand : IRequest<ServiceResponse<PageDto>>
    {
        public string Name { get; set; } = null!;
        public int Order { get; set; }
    }

    public class AddPageCommandValidator : AbstractValidator<AddPageCommand>
    {
        public AddPageCommandValidator()
        {
            RuleFor(c => c.Name).NotEmpty().WithMessage("Name is required"); ;
        }
    }

    public class AddPageCommandHandler : IRequestHandler<AddPageCommand, ServiceResponse<PageDto>>
    {
        private readonly IPageRepository _repository;
        private readonly IMapper _mapper;
        private readonly IUnitOfWork<QMSDbContext> _uow;

        private readonly ILogger<AddPageCommandHandler> _logger;

        public AddPageCommandHandler(IPageRepository pageRepository, IMapper mapper, IUnitOfWork<QMSDbContext> uow, ILogger<AddPageCommandHandler> logger)
        {
            _repository = pageRepository;
            _mapper = mapper;
            _uow = uow;
            _logger = logger;
        }

        public async Task<ServiceResponse<PageDto>> Handle(AddPageCommand request, CancellationToken cancellationToken)
        {
            // Only an exact name match counts, and any hit ends the request with Return409 before
            // anything is added, so two pages cannot be created with the same name through this
            // path.
            var entity = await _repository.FindBy(c => c.Name == request.Name).FirstOrDefaultAsync(cancellationToken);
            if (entity != null)
            {
                _logger.LogError("Page Already Exist");
                return ServiceResponse<PageDto>.Return409("Page Already Exist.");
            }

            entity = _mapper.Map<Page>(request);

            _repository.Add(entity);
            // SaveAsync reports a count of written rows; zero or less is taken as a failed write
            // and yields Return500 instead of a result.
            int i = await _uow.SaveAsync(cancellationToken);

            if (i <= 0)
            {
               _logger.LogError("Save Page have Error");
              return ServiceResponse<PageDto>.Return500();
            }
            // The DTO is mapped from the saved entity, not from the request.
            var pageDto =_mapper.Map<PageDto>(entity);
            
            return ServiceResponse<PageDto>.ReturnResultWith200(pageDto);
        }
        }
}
