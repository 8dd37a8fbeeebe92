/*
 * Builds the audit choices for a dropdown. The handler asks the audit repository for audits whose
 * status is Submitted or InProgress and projects each one to an id and name pair. Any exception is
 * logged and becomes an empty list, so the caller gets the same result when nothing matches and
 * when the query fails.
 */
using System;
using System.Collections.Generic;
using QualityManagement.Data.Dto;
using MediatR;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using QualityManagement.Repository;
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace QualityManagement.MediatR
{

    public class GetAuditsForDropdownCommand : IRequest<List<IdNameDto>>
    {

    }

    public class GetAuditsForDropdownCommandHandler : IRequestHandler<GetAuditsForDropdownCommand, List<IdNameDto>>
    {
        private readonly IAuditRepository _auditRepository;
        private readonly ILogger<GetAuditsForDropdownCommandHandler> _logger;

        public GetAuditsForDropdownCommandHandler(IAuditRepository auditRepository, ILogger<GetAuditsForDropdownCommandHandler> logger)
        {
            _auditRepository = auditRepository;
            _logger = logger;
        }

        public async Task<List<IdNameDto>> Handle(GetAuditsForDropdownCommand request, CancellationToken cancellationToken)
        {

            try
            {
                // The filter and projection become part of the query that ToListAsync runs, so
                // only Id and Title are read, and Title is returned as Name.
                var allAudits = await _auditRepository.All.Where(c=>c.Status == Data.Entities.AUDIT_STATUS.Submitted || c.Status == Data.Entities.AUDIT_STATUS.InProgress).Select(d=>new IdNameDto()
                {
                     Id=d.Id,
                      Name=d.Title
                }).ToListAsync();
                return allAudits;
            }
            catch (Exception e)
            {
                // The exception is logged here rather than rethrown.
                _logger.LogError(e, "Error occurred while handling GetAuditsForDropdownCommand");
                return new List<IdNameDto>();
            }
        }
    }
}
