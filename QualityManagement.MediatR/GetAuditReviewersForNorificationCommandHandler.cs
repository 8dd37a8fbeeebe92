/*
 * Builds one notification entry per submitted audit that is waiting for review. It loads the
 * matching reviewer assignments with their audit and reviewer, then groups them by audit in
 * memory. From each group it keeps the most recently reviewed assignment and takes that reviewer's
 * id, full name and email.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Entities;
using QualityManagement.Data.Model;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// The reviewers of the audits that are submitted and not yet reviewed: for each such audit, the
    /// reviewer of its latest assignment.
    /// </summary>
    public class GetAuditReviewersForNorificationCommandHandler : IRequestHandler<GetAuditReviewersForNorificationCommand, ServiceResponse<List<AuditReviewNotification>>>
    {
        private readonly IAuditReviewerRepository _auditReviewerRepository;

        public GetAuditReviewersForNorificationCommandHandler(IAuditReviewerRepository _auditReviewerRepository)
        {
            this._auditReviewerRepository = _auditReviewerRepository;
        }

        public async Task<ServiceResponse<List<AuditReviewNotification>>> Handle(GetAuditReviewersForNorificationCommand request, CancellationToken cancellationToken)
        {
            // An assignment qualifies only when both the audit and the assignment itself have
            // status Submitted and a reviewer is set.
            var assignments = await _auditReviewerRepository.All.Include(c => c.Audit).Include(c => c.Reviewer)
                .Where(c => c.Audit.Status == AUDIT_STATUS.Submitted && c.AuditStatus == AUDIT_STATUS.Submitted && c.ReviewerId != null)
                .ToListAsync(cancellationToken);
            // Grouping happens in memory after the query. For example, if one audit has
            // assignments with ReviewedOn on the 1st and the 5th, only the reviewer from the 5th
            // is reported. The name is built as first name, a space, then last name.
            var result = assignments.GroupBy(c => c.AuditId)
                .Select(g => g.OrderByDescending(c => c.ReviewedOn).First())
                .Select(c => new AuditReviewNotification
                {
                    AuditId = c.AuditId,
                    AuditNumber = c.Audit.AuditNumber,
                    Title = c.Audit.Title,
                    ReviewerId = c.Reviewer.Id,
                    ReviewerName = c.Reviewer.FirstName + " " + c.Reviewer.LastName,
                    ReviewerEmail = c.Reviewer.Email
                }).ToList();
            return ServiceResponse<List<AuditReviewNotification>>.ReturnResultWith200(result);
        }
    }
}
