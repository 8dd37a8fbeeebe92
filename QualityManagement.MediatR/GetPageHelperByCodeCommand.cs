/*
 * Looks up one page helper by its code and returns it as a DTO with 200, or a 404 when no row
 * matches.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetPageHelperByCodeCommand : IRequest<ServiceResponse<PageHelperDto>>
    {
        public string Code { get; set; }
    }

    public class GetPageHelperByCodeCommandHandler(IPageHelperRepository _pageHelperRepository,
        IMapper _mapper) : IRequestHandler<GetPageHelperByCodeCommand, 
            ServiceResponse<PageHelperDto>>
    {
        private IPageHelperRepository _pageHelperRepository = _pageHelperRepository;
        private IMapper _mapper = _mapper;

        public async Task<ServiceResponse<PageHelperDto>> Handle(GetPageHelperByCodeCommand request, 
            CancellationToken cancellationToken)
        {
            // The code is compared as given, without the upper-casing and underscores that
            // creation applies to names. Callers therefore pass the stored code, such as
            // "AUDIT_PLAN", and the first match is taken.
            var qry = await _pageHelperRepository.All.FirstOrDefaultAsync(c=>c.Code == request.Code);
            if (qry is not null)
                return ServiceResponse<PageHelperDto>.ReturnResultWith200(_mapper.Map<PageHelperDto>(qry));
            return ServiceResponse<PageHelperDto>.Return404("Page Helper not found");
        }
    }
}
