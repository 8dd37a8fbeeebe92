/*
 * Lists each distinct audit that at least one non-conformance points to, as Id and title pairs, in
 * one EF Core query.
 */
namespace QualityManagement.MediatR;

using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Repository;
using System.Collections.Generic;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

public class GetAllNonConformanceAuditsCommandHandler : IRequestHandler<GetAllNonConformanceAuditsCommand, List<IdNameDto>>
{
    private INonConformanceRepository _nonConformanceRepository;

    public GetAllNonConformanceAuditsCommandHandler(INonConformanceRepository nonConformanceRepository)
    {
        _nonConformanceRepository = nonConformanceRepository;
    }

    public async Task<List<IdNameDto>> Handle(GetAllNonConformanceAuditsCommand request, CancellationToken cancellationToken)
    {
        // IgnoreQueryFilters turns off every global query filter for this query, so records those
        // filters would hide still supply audits. Distinct runs on the projected Id and Title, so
        // an audit linked to several non-conformances appears once.
        return await _nonConformanceRepository.All
            .Include(x => x.Audit)
            .IgnoreQueryFilters()
            .Where(x => x.AuditId != null)
            .Select(x => new IdNameDto
            {
                Id = x.Audit.Id,
                Name = x.Audit.Title
            })
            .Distinct()
            .ToListAsync();
    }
}
