/*
 * Returns the review history of one audit: every reviewer row with the requested AuditId, with its
 * reviewer and submitter users loaded, newest ReviewedOn first. AutoMapper then maps the rows to
 * AuditReviewerDto.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Domain;
using QualityManagement.Helper;
using QualityManagement.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace QualityManagement.MediatR
{
    public class GetReviewersByAuditIdCommandHandler : IRequestHandler<GetReviewersByAuditIdCommand, ServiceResponse<List<AuditReviewerDto>>>
    {
        private readonly IAuditReviewerRepository _auditReviewerRepository;
        IMapper _mapper;

        /// <summary>
        /// The parameters share the fields' names, so "this." is needed to reach the fields.
        /// </summary>
        public GetReviewersByAuditIdCommandHandler(IAuditReviewerRepository _auditReviewerRepository, IMapper _mapper)
        {
            this._auditReviewerRepository = _auditReviewerRepository;
            this._mapper = _mapper;
        }

        public async Task<ServiceResponse<List<AuditReviewerDto>>> Handle(GetReviewersByAuditIdCommand request, CancellationToken cancellationToken)
        {
            // EF Core runs the ordering, filter and includes as one database query. An unknown
            // AuditId yields an empty list, not an error.
            List<AuditReviewer> auditReviewers = await _auditReviewerRepository.All.Include(c => c.Reviewer).Include(c=>c.Submitter).OrderByDescending(c => c.ReviewedOn).Where(c => c.AuditId == request.AuditId).ToListAsync(cancellationToken);
            return ServiceResponse<List<AuditReviewerDto>>.ReturnResultWith200(_mapper.Map<List<AuditReviewerDto>>(auditReviewers));
        }
    }
}
