/*
 * Builds a full report for one audit, found by the request's Id, for a MediatR request. Handle
 * loads the audit in one no-tracking, split query together with its reviewers, template questions,
 * auditor, non-conformances, CAPA requests and question responses. AutoMapper builds the report
 * from that audit, and then the question answers are rebuilt one by one. Select-type answers are
 * turned from option ids into option text. Any exception gives a logged 500 response.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using QualityManagement.Data.Dto;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public class GetAuditReportDetailsCommandHandler : IRequestHandler<GetAuditReportDetailsCommand, ServiceResponse<AuditReportDetailsDto>>
    {
        /// <summary>
        /// These dependencies come in through the constructor and are only read in Handle.
        /// </summary>
        private readonly IAuditRepository _auditRepository;
        private readonly IAuditTemplateQuestionRepository _auditTemplateQuestionRepository;
        private readonly IMapper _mapper;
        private readonly ILogger<GetAuditCommandHandler> _logger;
        public GetAuditReportDetailsCommandHandler(IAuditRepository _auditRepository, IAuditTemplateQuestionRepository auditTemplateQuestionRepository, IMapper _mapper,
            ILogger<GetAuditCommandHandler> _logger)
        {
            this._auditRepository = _auditRepository;
            this._auditTemplateQuestionRepository = auditTemplateQuestionRepository;
            this._mapper = _mapper;
            this._logger = _logger;
        }
        public async Task<ServiceResponse<AuditReportDetailsDto>> Handle(GetAuditReportDetailsCommand request, CancellationToken cancellationToken)
        {
            try
            {
                // Reviewers are ordered newest ReviewedOn first. The filtered include is written
                // the same way both times so that both the submitter and the reviewer load on the
                // same ordered collection. AsSplitQuery sends each collection include as its own
                // SQL query, so the many nested collections do not multiply into one wide join.
                // AsNoTracking is enough because nothing is saved.
                var audit = await _auditRepository.All
                    .Include(c => c.AuditReviewers.OrderByDescending(c => c.ReviewedOn))
                    .ThenInclude(c => c.Submitter)
                    .Include(c => c.AuditReviewers.OrderByDescending(c => c.ReviewedOn))
                    .ThenInclude(c => c.Reviewer)
                    .Include(c => c.AuditTemplate).ThenInclude(c => c.Questions).ThenInclude(c => c.QuestionOptions).Include(c => c.AuditTemplate.Department)
                    .Include(c => c.Auditor)
                    .Include(c => c.NonConformances).ThenInclude(c => c.NonConformanceResponses).ThenInclude(c => c.ResponseType)
                    .Include(c => c.NonConformances).ThenInclude(c => c.NonConformanceResponses).ThenInclude(c => c.VerifiedBy)
                    .Include(c => c.NonConformances).ThenInclude(c => c.NonConformanceResponses).ThenInclude(c => c.ResponsiblePerson)
                    .Include(c => c.NonConformances).ThenInclude(c => c.ReportedBy)
                    .Include(c => c.CapaRequests).ThenInclude(c => c.RaisedBY)
                    .Include(c => c.CapaRequests).ThenInclude(c => c.CapaActions).ThenInclude(ca => ca.AssignTo)
                    .Include(c => c.CapaRequests).ThenInclude(c => c.CapaRootCauses).ThenInclude(crc => crc.CreatedBy)
                    .Include(c => c.CapaRequests).ThenInclude(c => c.CapaRootCauses).ThenInclude(crcm => crcm.CapaRootCauseMethodology)
                    .Include(c => c.CapaRequests).ThenInclude(c => c.CapaAttachments)
                    .Include(c => c.CapaRequests).ThenInclude(c => c.CapaReviews).ThenInclude(c => c.ReviewedBy)
                    .Include(c => c.AuditResponses).ThenInclude(c => c.AuditResponseAttachments)
                    .AsNoTracking().AsSplitQuery().FirstOrDefaultAsync(a => a.Id == request.Id);
                // A missing audit returns 404 directly instead of throwing, so it never reaches
                // the catch block.
                if (audit == null) return ServiceResponse<AuditReportDetailsDto>.Return404();
                // The mapped AuditQuestionResponses are replaced below with entries built by hand.
                var result = _mapper.Map<AuditReportDetailsDto>(audit);
                result.AuditQuestionResponses = audit.AuditResponses.Select(auditResponse =>
                {
                    // Each response runs its own lookup of its question with the options. The
                    // question is not taken from the template already loaded with the audit.
                    var question = _auditTemplateQuestionRepository.AllIncluding(c => c.QuestionOptions).Where(x => x.Id == auditResponse.QuestionId).FirstOrDefault();
                    if (question != null && (question.InputType == Data.Entities.AUDIT_TEMPLATE_QUESTION_TYPE.MULTI_SELECT || question.InputType == Data.Entities.AUDIT_TEMPLATE_QUESTION_TYPE.SINGLE_SELECT))
                    {
                        // A stored select answer is a comma-separated list of option Guids, for
                        // example "id1, id2", which gives two ids after trimming. A null Response
                        // throws, and so does any part that is not a Guid, including an empty
                        // string. Either way the catch block turns it into a 500.
                        var responseIds = auditResponse.Response.Split(',').Select(id => Guid.Parse(id.Trim())).ToList();
                        // Option texts come out in the question's option order, not the order of
                        // the answer. Ids with no matching option are dropped without error.
                        var responses = question.QuestionOptions.Where(c => responseIds.Contains(c.Id)).Select(c => c.OptionText).ToList();
                        // Answer text is the matched option texts joined with ", ". Attachments
                        // marked IsDeleted are left out, and a null attachment collection stays
                        // null.
                        return new AuditQuestionResponseDto
                        {
                            QuestionId = question.Id,
                            Question = question.Question,
                            InputType = question.InputType,
                            EffectiveScore = auditResponse.Score,
                            TotalScore = question.MaxScore,
                            Response = string.Join(", ", responses),
                            AuditResponseAttachments = auditResponse.AuditResponseAttachments?.Where(c => !c.IsDeleted)?.Select(a => new AuditResponseAttachmentDto
                            {
                                Id = a.Id,
                                FileName = a.FileName,
                                Extension = a.Extension,
                                TotalChunk = a.TotalChunk,
                                FileSize = a.FileSize
                            }).ToList()
                        };
                    }

                    // Other input types, and responses whose question no longer exists, keep the
                    // raw response text. With no question, Question is null, InputType falls back
                    // to its default value and TotalScore is 0.
                    return new AuditQuestionResponseDto
                    {
                        QuestionId = auditResponse.QuestionId,
                        Question = question?.Question,
                        InputType = question?.InputType ?? default,
                        EffectiveScore = auditResponse.Score,
                        TotalScore = question?.MaxScore ?? 0,
                        Response = auditResponse.Response,
                        AuditResponseAttachments = auditResponse.AuditResponseAttachments?.Where(c => !c.IsDeleted)?.Select(a => new AuditResponseAttachmentDto
                        {
                            Id = a.Id,
                            FileName = a.FileName,
                            Extension = a.Extension,
                            TotalChunk = a.TotalChunk,
                            FileSize = a.FileSize
                        }).ToList()
                    };
                }).ToList();

                // The report is returned with 200 only after every answer converts without an
                // exception.
                return ServiceResponse<AuditReportDetailsDto>.ReturnResultWith200(result);
            }
            catch (Exception ex)
            {
                // Any failure during the query, the mapping or the parsing of answers is logged
                // with its exception. The caller gets only a general 500 message.
                _logger.LogError(ex, "Error while getting Audit");
                return ServiceResponse<AuditReportDetailsDto>.Return500("Error while getting Audit");
            }
        }
    }
}
