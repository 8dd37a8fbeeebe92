/*
 * Returns every page helper as a plain list of DTOs, with no filter, paging or ordering and no
 * service response wrapper.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllPageHelpersCommand : IRequest<List<PageHelperDto>>
    {
    }

    public class GetAllPageHelpersCommandHandler(IPageHelperRepository _pageHelperRepository) : 
        IRequestHandler<GetAllPageHelpersCommand, List<PageHelperDto>>
    {
        private IPageHelperRepository _pageHelperRepository = _pageHelperRepository;

        public async Task<List<PageHelperDto>> Handle(GetAllPageHelpersCommand request, 
            CancellationToken cancellationToken)
        {
            // The projection fills only Id, Code and Name, so Description stays unset in each DTO
            // and is not selected from the store.
            var pageHelpers = await _pageHelperRepository.All
                .Select(c => new PageHelperDto
                {
                    Id = c.Id,
                    Code = c.Code,
                    Name = c.Name
                })
                .ToListAsync();
            return pageHelpers;
        }
    }
}
