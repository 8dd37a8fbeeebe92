/*
 * Loads one non-conformance by id with its department, reporter and audit, and with its responses,
 * each carrying its type, responsible person, verifier and attachments. It returns the result
 * mapped to a DTO. A missing id gives a 404, and any exception in the query or the mapping is
 * logged and turned into a 500 instead of propagating.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR;
public class GetNonconformanceResponseCommand : IRequest<ServiceResponse<NonConformanceDto>>
{
    public Guid Id { get; set; }
}

public class GetNonconformanceResponseCommandHandler(INonConformanceRepository _nonConformanceRepository,
    IMapper _mapper, ILogger<GetNonconformanceResponseCommandHandler> _logger) :
    IRequestHandler<GetNonconformanceResponseCommand, ServiceResponse<NonConformanceDto>>
{
    private INonConformanceRepository _nonConformanceRepository = _nonConformanceRepository;
    private IMapper _mapper = _mapper;
    private ILogger<GetNonconformanceResponseCommandHandler> _logger = _logger;

    public async Task<ServiceResponse<NonConformanceDto>> Handle(GetNonconformanceResponseCommand request, 
        CancellationToken cancellationToken)
    {
        try
        {
            // Each ThenInclude starts from a fresh Include of NonConformanceResponses because a
            // ThenInclude chain extends only the navigation just before it. EF Core merges the
            // repeated includes into one loaded collection.
            var qry = await _nonConformanceRepository.All.Include(c => c.Department).Include(c => c.ReportedBy)
            .Include(c => c.NonConformanceResponses).ThenInclude(c => c.ResponseType)
            .Include(c => c.NonConformanceResponses).ThenInclude(c => c.ResponsiblePerson)
            .Include(c => c.NonConformanceResponses).ThenInclude(c => c.VerifiedBy)
            .Include(c => c.NonConformanceResponses).ThenInclude(c => c.NonConformanceRespAttachments)
            .Include(c => c.Audit).Where(c => c.Id == request.Id).FirstOrDefaultAsync();

            if (qry == null)
            {
                return ServiceResponse<NonConformanceDto>.Return404("NonConformance not found");
            }

            NonConformanceDto NonConformanceDto = _mapper.Map<NonConformanceDto>(qry);

            return ServiceResponse<NonConformanceDto>.ReturnResultWith200(NonConformanceDto);
        }
        catch (Exception ex)
        {
            // The exception goes to the log, and the caller gets only a generic message.
            _logger.LogError(ex, "Error while Get Nonconformance response");

            return ServiceResponse<NonConformanceDto>.Return500("Error while Getting Nonconformance response ");
        }
    }
}
