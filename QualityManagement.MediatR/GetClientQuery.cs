/*
 * MediatR query and handler that fetch one client by id. The handler returns it mapped to
 * ClientDto with status 200, or a 404 with a fixed message when no client has that id.
 */
using AutoMapper;
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetClientQuery : IRequest<ServiceResponse<ClientDto>>
    {
        public Guid Id { get; set; }
    }

    public class GetClientQueryHandler : IRequestHandler<GetClientQuery, ServiceResponse<ClientDto>>
    {
        private readonly IClientRepository _clientRepository;
        private readonly IMapper _mapper;

        public GetClientQueryHandler(IClientRepository _clientRepository, IMapper _mapper)
        {
            this._clientRepository = _clientRepository;
            this._mapper = _mapper;
        }

        public async Task<ServiceResponse<ClientDto>> Handle(GetClientQuery request, CancellationToken cancellationToken)
        {
            // FindAsync looks the client up by its key.
            var client = await _clientRepository.FindAsync(request.Id);
            // A missing client gives a 404 instead of an exception or a null payload, so callers
            // can tell absence apart from success.
            return client == null
                ? ServiceResponse<ClientDto>.Return404("Client Not Found")
                : ServiceResponse<ClientDto>.ReturnResultWith200(_mapper.Map<ClientDto>(client));
        }
    }
}
