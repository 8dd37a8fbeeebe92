/*
 * Loads one audit by id for display, together with its template's questions and options, its
 * department, auditor, non-conformances with their responses, CAPA requests and reviewers. The
 * audit is mapped to an AuditDto inside a ServiceResponse. The handler returns 404 when no row
 * matches and 200 with the mapped DTO otherwise. Any exception is logged and turned into a 500.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAuditCommand : IRequest<ServiceResponse<AuditDto>>
    {
        public required Guid Id { get; set; }
    }

    public class GetAuditCommandHandler : IRequestHandler<GetAuditCommand, ServiceResponse<AuditDto>>
    {
        readonly IAuditRepository _auditRepository;
        readonly IMapper _mapper;
        readonly ILogger<GetAuditCommandHandler> _logger;

        public GetAuditCommandHandler(IAuditRepository _auditRepository,
            IMapper _mapper,
            ILogger<GetAuditCommandHandler> _logger)
        {
            this._auditRepository = _auditRepository;
            this._mapper = _mapper;
            this._logger = _logger;
        }

        public async Task<ServiceResponse<AuditDto>> Handle(GetAuditCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // AsNoTracking keeps the graph out of the change tracker because nothing is saved
                // here. AsSplitQuery runs the includes as separate SQL queries instead of one wide
                // join that would multiply rows across the several collections. Both reviewer
                // includes sort newest ReviewedOn first, and EF Core only accepts repeated
                // filtered includes of the same navigation when their filters are identical.
                Audit? AuditEntity = await _auditRepository.All
                    .AsNoTracking()
                    .Include(c => c.AuditTemplate)
                        .ThenInclude(c => c.Questions)
                            .ThenInclude(c => c.QuestionOptions)
                    .Include(c => c.AuditTemplate)
                        .ThenInclude(c => c.Department)
                    .Include(c => c.Auditor)
                    .Include(c => c.NonConformances)
                        .ThenInclude(c => c.NonConformanceResponses)
                    .Include(c => c.CapaRequests)
                    .Include(c => c.AuditReviewers.OrderByDescending(c => c.ReviewedOn))
                        .ThenInclude(c => c.Reviewer)
                    .Include(c => c.AuditReviewers.OrderByDescending(c => c.ReviewedOn))
                        .ThenInclude(c => c.Submitter)
                    .Where(a => a.Id == request.Id).AsSplitQuery()
                    .FirstOrDefaultAsync();

                // Mapping runs only after the null check, so a missing audit never reaches
                // AutoMapper.
                return AuditEntity == null ? ServiceResponse<AuditDto>.Return404() :
                    ServiceResponse<AuditDto>.ReturnResultWith200(_mapper.Map<AuditDto>(AuditEntity));
            }
            catch (Exception Ex)
            {
                // The exception goes to the log while the caller only gets a generic message, and
                // the error is not rethrown.
                _logger.LogError(Ex, "Error while getting Audit");
                return ServiceResponse<AuditDto>.Return500("Error while getting Audit");
            }
        }
    }
}
