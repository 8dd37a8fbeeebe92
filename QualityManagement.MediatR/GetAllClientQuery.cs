/*
 * Parameterless query and handler that return every client, ordered by company name and mapped to
 * ClientDto, in a 200 response.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllClientQuery : IRequest<ServiceResponse<List<ClientDto>>>
    {
    }

    public class GetAllClientQueryHandler : IRequestHandler<GetAllClientQuery, ServiceResponse<List<ClientDto>>>
    {
        private readonly IClientRepository _clientRepository;
        private readonly IMapper _mapper;

        public GetAllClientQueryHandler(IClientRepository _clientRepository, IMapper _mapper)
        {
            this._clientRepository = _clientRepository;
            this._mapper = _mapper;
        }

        public async Task<ServiceResponse<List<ClientDto>>> Handle(GetAllClientQuery request, CancellationToken cancellationToken)
        {
            // No paging is applied, so every client row is loaded. An empty table gives an empty
            // list, still with status 200.
            var clients = await _clientRepository.All.OrderBy(c => c.CompanyName).ToListAsync(cancellationToken);
            return ServiceResponse<List<ClientDto>>.ReturnResultWith200(_mapper.Map<List<ClientDto>>(clients));
        }
    }
}
