/*
 * Fetches the response that one audit recorded for one question, as an AuditResponseDto. The
 * handler loads the matching response entity with its attachments, their chunks, nonconformances
 * and capa requests. AutoMapper then converts it to the DTO. Afterwards, each mapped attachment
 * gets its TotalChunk set from the number of chunks loaded for the entity attachment at the same
 * position.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Common.GenericRepository;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    /// <summary>
    /// Represents a command to fetch an audit response by question id and audit id
    /// </summary>
    public class GetQuestionResponseByQuestionIdCommand : IRequest<AuditResponseDto>
    {
        public Guid QuestionId { get; set; }
        public Guid AuditId { get; set; }
    }


    /// <summary>
    /// Command handler to fetch an audit response by question id and audit id
    /// </summary>
    public class GetQuestionResponseByQuestionIdCommandHandler : IRequestHandler<GetQuestionResponseByQuestionIdCommand, AuditResponseDto>
    {
        private readonly IAuditResponseRepository auditResponseRepository;
        private readonly IMapper mapper;

        public GetQuestionResponseByQuestionIdCommandHandler(IAuditResponseRepository auditResponseRepository, IMapper _mapper)
        {
            this.auditResponseRepository = auditResponseRepository;
            mapper = _mapper;
        }

        public async Task<AuditResponseDto> Handle(GetQuestionResponseByQuestionIdCommand request, CancellationToken cancellationToken)
        {
            // Both QuestionId and AuditId must match. If several rows match, whichever the
            // database returns first is used. Chunks are included only so that they can be counted
            // below.
            var result = await auditResponseRepository.All
                .Include(c=>c.AuditResponseAttachments)
                .ThenInclude(a=>a.AuditResponseAttachmentChunks)
                .Include(c=>c.NonConformances)
                .Include(c=>c.CapaRequests)
                .Where(c => c.QuestionId == request.QuestionId && c.AuditId==request.AuditId)
                .FirstOrDefaultAsync(cancellationToken);

            // No response exists for this question in this audit, so the caller receives null
            // instead of a DTO.
            if (result == null)
            {
                return null;
            }
            var mappedResult = mapper.Map<AuditResponseDto>(result);
            // Attachments are paired by index, which relies on the mapped list keeping the entity
            // list's order and having no more items. For example, entity attachments with 3 and 0
            // chunks give mapped TotalChunk values of 3 and 0.
            if (mappedResult.AuditResponseAttachments!=null && result.AuditResponseAttachments!=null)
            {
                for (int i = 0; i < mappedResult.AuditResponseAttachments.Count; i++)
                {
                    // A null chunk collection counts as zero chunks.
                    var chunks = result.AuditResponseAttachments[i].AuditResponseAttachmentChunks?.Count ?? 0;
                    mappedResult.AuditResponseAttachments[i].TotalChunk=chunks;
                }
                
            }
            

            return mappedResult;
        }
    }
}
