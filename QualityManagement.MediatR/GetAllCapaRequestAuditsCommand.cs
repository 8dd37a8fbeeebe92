/*
 * Lists each audit that at least one CAPA request points to, as id/title pairs. The handler reads
 * CAPA requests with the model's global query filters switched off, keeps those that have an
 * AuditId, projects each audit's Id and Title, and removes duplicates before returning the list.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAllCapaRequestAuditsCommand : IRequest<List<IdNameDto>>
    {

    }

    public class GetAllCapaRequestAuditsCommandHandler : IRequestHandler<GetAllCapaRequestAuditsCommand, List<IdNameDto>>
    {
        private ICapaRequestRepository _capaRequestRepository;

        public GetAllCapaRequestAuditsCommandHandler(ICapaRequestRepository capaRequestRepository)
        {
            _capaRequestRepository = capaRequestRepository;
        }

        public async Task<List<IdNameDto>> Handle(GetAllCapaRequestAuditsCommand request, CancellationToken cancellationToken)
        {
            // Distinct runs on the projected pairs, so an audit linked from three requests appears
            // once.
            return await _capaRequestRepository.All.IgnoreQueryFilters()
                .Include(x => x.Audit)
                .Where(x => x.AuditId != null)
                .Select(x => new IdNameDto()
                {
                    Id = x.Audit.Id,
                    Name = x.Audit.Title,
                })
                .Distinct()
                .ToListAsync();
        }
    }
}
