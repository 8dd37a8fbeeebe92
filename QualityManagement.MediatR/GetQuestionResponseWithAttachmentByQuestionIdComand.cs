/*
 * Fetches a question's response together with its attachments as an AuditResponseDto. Unlike the
 * audit-scoped lookup, it filters on QuestionId alone and does not load attachment chunks. The
 * first matching response from any audit is mapped with AutoMapper, or null is returned when there
 * is none.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using System;
using System.Threading;
using System.Threading.Tasks;
using QualityManagement.Data.Dto;
using QualityManagement.Repository;
using System.Linq;

namespace QualityManagement.MediatR
{
   public class GetQuestionResponseWithAttachmentByQuestionIdComand:IRequest<AuditResponseDto>
    {
        public Guid QuestionId { get; set; }
    }

    class GetQuestionResponseWithAttachmentByQuestionIdComandHandler : IRequestHandler<GetQuestionResponseWithAttachmentByQuestionIdComand, AuditResponseDto>
    {
        private readonly IAuditResponseRepository auditResponseRepository;
        private readonly IMapper mapper;

        public GetQuestionResponseWithAttachmentByQuestionIdComandHandler(IAuditResponseRepository auditResponseRepository,IMapper mapper)
        {
            this.auditResponseRepository = auditResponseRepository;
            this.mapper = mapper;
        }

        public async Task<AuditResponseDto> Handle(GetQuestionResponseWithAttachmentByQuestionIdComand request, CancellationToken cancellationToken)
        {
            // Only the attachment rows are included, and nothing restricts the match to a
            // particular audit.
            var result= await auditResponseRepository.All.
                Include(c=>c.AuditResponseAttachments)
                .Where(c=>c.QuestionId ==request.QuestionId)
                .FirstOrDefaultAsync(cancellationToken);

            // When no response exists for the question, null is passed back rather than an empty
            // DTO.
            if(result==null) 
            {
                return null;
            }

            return mapper.Map<AuditResponseDto>(result);
        }
    }
}
