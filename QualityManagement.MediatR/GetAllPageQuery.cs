/*
 * Returns every page as a PageDto list, sorted by Order ascending; an empty table gives an empty
 * list.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetAllPageQuery : IRequest<List<PageDto>>
    {

    }

    public class GetAllPageQueryHandler : IRequestHandler<GetAllPageQuery, List<PageDto>>
    {
        private readonly IPageRepository _repository;
        private readonly IMapper _mapper;
        public GetAllPageQueryHandler(IPageRepository pageRepository, IMapper mapper)
        {
            _repository = pageRepository;
            _mapper = mapper;
        }
        public async Task<List<PageDto>> Handle(GetAllPageQuery request, CancellationToken cancellationToken)
        {
            // Sorting runs in the query before mapping, and no filter or paging is applied. Pages
            // that share an Order value have no fixed order relative to each other.
            var items = await _repository.All.OrderBy(c=> c.Order).ToListAsync(cancellationToken);
            return _mapper.Map<List<PageDto>>(items);
        }
    }
}
