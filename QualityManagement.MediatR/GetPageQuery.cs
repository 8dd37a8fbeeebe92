/*
 * Looks up one page by Id and returns it mapped to a PageDto through ReturnResultWith200. When no
 * page has that Id, it logs an error and returns Return404.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;


namespace QualityManagement.MediatR
{
    public class GetPageQuery : IRequest<ServiceResponse<PageDto>>
    {
        public Guid Id { get; set; }

    }

    public class GetPageQueryHandler : IRequestHandler<GetPageQuery, ServiceResponse<PageDto>>
    {
        private readonly IPageRepository _repository;
        private readonly IMapper _mapper;
        private readonly ILogger<GetPageQueryHandler> _logger;

        public GetPageQueryHandler(IPageRepository pageRepository, IMapper mapper, ILogger<GetPageQueryHandler> logger)
        {
            _repository = pageRepository;
            _mapper = mapper;
            _logger = logger;
        }

        public async Task<ServiceResponse<PageDto>> Handle(GetPageQuery request, CancellationToken cancellationToken)
        {
            

            // No validator guards this query, so any Id, including Guid.Empty, goes straight to
            // the lookup.
            var vm = await _repository.FindAsync(request.Id);
            
            if (vm != null)
            {
                
                return ServiceResponse<PageDto>.ReturnResultWith200(_mapper.Map<PageDto>(vm));
            }
            // The log entry carries no Id, so the message alone does not say which page was
            // missing.
            _logger.LogError("Not found");
            return ServiceResponse<PageDto>.Return404();
        }
    }
}
