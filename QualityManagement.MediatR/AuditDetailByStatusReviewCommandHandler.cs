/*
 * Lists the audits waiting for the signed-in user's review. The user's id comes from the injected
 * UserInfoToken. Each matching reviewer row is projected onto its audit's title, id and number,
 * plus the row's ReviewedOn time.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.UnitOfWork;
using QualityManagement.Data;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.MediatR;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.PortableExecutable;
using System.Threading;
using System.Threading.Tasks;


namespace QualityManagement.MediatR
{
    public class AuditDetailByStatusReviewCommandHandler : IRequestHandler<AuditDetailByStatusReviewCommand, ServiceResponse<List<AuditReviewDetailDto>>>
    {
        private readonly IAuditReviewerRepository _auditReviewerRepository;
        UserInfoToken _userInfoToken;
        public AuditDetailByStatusReviewCommandHandler(IAuditReviewerRepository auditReviewerRepository, UserInfoToken userInfoToken)
        {
            _auditReviewerRepository = auditReviewerRepository;
            _userInfoToken = userInfoToken;
        }
        public async Task<ServiceResponse<List<AuditReviewDetailDto>>> Handle(AuditDetailByStatusReviewCommand request, CancellationToken cancellationToken)
        {
            // Both the reviewer row and its audit must still be AuditToBeReviewed, so an entry
            // drops out once either one moves to another status. The Audit include supplies the
            // fields read in the projection below. Rows are ordered newest ReviewedOn first.
            List<AuditReviewer> auditReviewers = await _auditReviewerRepository.All
                .Include(c => c.Submitter)
                .Include(c => c.Audit)
                .Where(c => c.ReviewerId == _userInfoToken.Id && c.AuditStatus == AUDIT_STATUS.AuditToBeReviewed && c.Audit.Status == AUDIT_STATUS.AuditToBeReviewed).OrderByDescending(c=>c.ReviewedOn).ToListAsync();
            // When nothing is pending, the response carries an empty list rather than a failure.
            return ServiceResponse<List<AuditReviewDetailDto>>.ReturnResultWith201(auditReviewers.Select(c => new AuditReviewDetailDto() { Title = c.Audit.Title, Id = c.Audit.Id, AuditNumber = c.Audit.AuditNumber, ReviewedOn = c.ReviewedOn }).ToList());
        }
    }
}
