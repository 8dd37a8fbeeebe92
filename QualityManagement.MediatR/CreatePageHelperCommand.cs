/*
 * Creates a page helper after checking that no existing one has the same name, ignoring letter
 * case. The request is mapped to an entity, given a code derived from its name and a new id,
 * staged through the repository and then committed by the unit of work. The saved entity comes
 * back as a DTO with a 201 result.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class CreatePageHelperCommand : IRequest<ServiceResponse<PageHelperDto>>
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class CreatePageHelperCommandHandler(IPageHelperRepository _pageHelperRepository,
        IUnitOfWork<QMSDbContext> _uow, IMapper _mapper) : IRequestHandler<CreatePageHelperCommand, 
            ServiceResponse<PageHelperDto>>
    {
        private IPageHelperRepository _pageHelperRepository = _pageHelperRepository;
        private IUnitOfWork<QMSDbContext> _uow = _uow;
        private IMapper _mapper = _mapper;

        public async Task<ServiceResponse<PageHelperDto>> Handle(CreatePageHelperCommand request, 
            CancellationToken cancellationToken)
        {
            PageHelper? existingPage = await _pageHelperRepository.FindBy(c => c.Name.ToUpper() == request.Name.ToUpper())
                .FirstOrDefaultAsync();
            if (existingPage is not null)
            {
                return ServiceResponse<PageHelperDto>.Return409("Page helper with same name already exists.");
            }

            PageHelper entity = _mapper.Map<PageHelper>(request);
            // The code is the upper-cased name with spaces turned into underscores, so "Audit
            // Plan" becomes "AUDIT_PLAN"; other characters are kept as they are.
            entity.Code = entity.Name.ToUpper().Replace(" ", "_");
            entity.Id = Guid.NewGuid();
            _pageHelperRepository.Add(entity);

            // Nothing is written until this save, and a count of zero or less is reported as a
            // 500.
            int result = await _uow.SaveAsync();
            if (result <= 0) return ServiceResponse<PageHelperDto>.Return500();

            return ServiceResponse<PageHelperDto>.ReturnResultWith201(_mapper.Map<PageHelperDto>(entity));
        }
    }
}
