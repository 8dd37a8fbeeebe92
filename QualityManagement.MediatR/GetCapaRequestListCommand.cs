/*
 * Returns a CapaRequestList for the criteria carried in a CapaRequestResource. The handler has no
 * logic of its own: it passes the resource unchanged to the repository's GetCapaRequest and
 * returns that result, so any exception from the repository reaches the caller.
 */
using MediatR;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Resources;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetCapaRequestListCommand : IRequest<CapaRequestList>
    {
        public CapaRequestResource CapaRequestResource { get; set; }
    }
    public class GetCapaRequestListCommandHandler : IRequestHandler<GetCapaRequestListCommand, CapaRequestList>
    {
        private ICapaRequestRepository _capaRequestRepository;
        public GetCapaRequestListCommandHandler(ICapaRequestRepository _capaRequestRepository)
        {
            this._capaRequestRepository = _capaRequestRepository;
        }
        public async Task<CapaRequestList> Handle(GetCapaRequestListCommand request, CancellationToken cancellationToken)
        {
            return await _capaRequestRepository.GetCapaRequest(request.CapaRequestResource);
        }
    }
}
