/*
 * Fetches one page helper by its primary key and returns it mapped to a DTO with 200, or a 404
 * with a message when the id is unknown.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetPageHelperCommand : IRequest<ServiceResponse<PageHelperDto>>
    {
        public Guid Id { get; set; }
    }

    public class GetPageHelperCommandHandler(IPageHelperRepository _pageHelperRepository, IMapper _mapper) : 
        IRequestHandler<GetPageHelperCommand, ServiceResponse<PageHelperDto>>
    {
        private IPageHelperRepository _pageHelperRepository = _pageHelperRepository;
        private IMapper _mapper = _mapper;

        public async Task<ServiceResponse<PageHelperDto>> Handle(GetPageHelperCommand request, 
            CancellationToken cancellationToken)
        {
            // The whole entity is loaded here, so the DTO gets whatever the mapping copies,
            // whereas the list handler fills only Id, Code and Name.
            var pageHelper = await _pageHelperRepository.FindAsync(request.Id);
            if (pageHelper is not null)
                return ServiceResponse<PageHelperDto>.ReturnResultWith200(_mapper.Map<PageHelperDto>(pageHelper));
            return ServiceResponse<PageHelperDto>.Return404("Page Helper not found");
        }
    }
}
