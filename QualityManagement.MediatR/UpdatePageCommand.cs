/*
 * Renames and reorders an existing page. The validator requires a non-empty Id and Name. The
 * handler checks for a name clash with other pages, loads the page by Id, overwrites its Name and
 * Order, saves, and returns the updated PageDto. Each failure has its own response: Return409 for
 * a clash, Return404 for an unknown Id, and Return500 when the save count is zero or less.
 */
using AutoMapper;
using FluentValidation;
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
    public class UpdatePageCommand : IRequest<ServiceResponse<PageDto>>
    {
        public Guid Id { get; set; }
        public string Name { get; set; } = null!;
        public int Order { get; set; }

    }
    public class UpdatePageCommandValidator : AbstractValidator<UpdatePageCommand>
    {
        public UpdatePageCommandValidator() 
        {
            RuleFor(c=>c.Id).Must(NotEmptyGuid).WithMessage("Id is required");
            RuleFor(c => c.Name).NotEmpty().WithMessage("Name is required"); ;

        }
        /// <summary>
        /// Guid.Empty is the default value of an unset Guid property, so a request that omits Id
        /// fails with "Id is required".
        /// </summary>
        bool NotEmptyGuid(Guid p)
        {
            return p != Guid.Empty;
        }
    }
    public class UpdatePageCommandHandler : IRequestHandler<UpdatePageCommand, ServiceResponse<PageDto>>
    {
        
        private readonly IPageRepository _repository;
        private readonly IUnitOfWork<QMSDbContext> _uow;
        private readonly IMapper _mapper;
        private readonly ILogger<UpdatePageCommandHandler> _logger;

        public UpdatePageCommandHandler(IPageRepository _pageRepository, IUnitOfWork<QMSDbContext> _uow, IMapper _mapper, ILogger<UpdatePageCommandHandler> _logger)
        {
            this._repository = _pageRepository;
            this._uow = _uow;
            this._mapper = _mapper;
            this._logger = _logger;

        }

        public async Task<ServiceResponse<PageDto>> Handle(UpdatePageCommand request, CancellationToken cancellationToken)
        {

            // Excluding the page's own Id lets an update keep its current name; only a different
            // page with the same name counts as a clash.
            var entityExist = await _repository.FindBy(c => c.Name == request.Name && c.Id != request.Id).FirstOrDefaultAsync();
            if (entityExist != null)
            {
                _logger.LogError("Page Name Already Exist.");
                return ServiceResponse<PageDto>.Return409("Page Name Already Exist.");
            }

            // This lookup runs after the clash check, so an unknown Id whose name is taken by
            // another page gets Return409 rather than Return404.
            entityExist = await _repository.FindBy(v => v.Id == request.Id).FirstOrDefaultAsync();
            if(entityExist==null)
            {
                _logger.LogError("Page Not Found.");
                return ServiceResponse<PageDto>.Return404("Page Not Found.");
            }
            entityExist.Name=request.Name;
            entityExist.Order=request.Order;

            _repository.Update(entityExist);
            int i=await _uow.SaveAsync();

            if (i <= 0)
                return ServiceResponse<PageDto>.Return500();

            var ret=_mapper.Map<PageDto>(entityExist);

            return ServiceResponse<PageDto>.ReturnResultWith200(ret);

        }
    }
}
