/*
 * Returns the CAPA requests whose AuditId matches the request, with the user who raised each one
 * and its audit loaded. They are mapped to CapaRequestDto with AutoMapper in a 200 response.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;

/// <summary>The CAPA requests raised from one audit.</summary>
public class GetCapasByAuditIdCommandHandler(ICapaRequestRepository _capaRequestRepository, IMapper _mapper) : IRequestHandler<GetCapasByAuditIdCommand, ServiceResponse<List<CapaRequestDto>>>
{
    public async Task<ServiceResponse<List<CapaRequestDto>>> Handle(GetCapasByAuditIdCommand request, CancellationToken cancellationToken)
    {
        // No ordering is applied. An audit with no CAPA requests yields an empty list with status
        // 200.
        var capas = await _capaRequestRepository.AllIncluding(c => c.RaisedBY, c => c.Audit)
            .Where(c => c.AuditId == request.AuditId).ToListAsync(cancellationToken);
        return ServiceResponse<List<CapaRequestDto>>.ReturnResultWith200(_mapper.Map<List<CapaRequestDto>>(capas));
    }
}
