/*
 * Defines the request for the questions of one audit template and a record-based handler. The
 * handler receives its repository and mapper through the primary constructor. It loads the
 * matching questions with their options, in order, and maps them to DTOs.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using QualityManagement.Data.Dto;
using QualityManagement.Data.Entities;
using QualityManagement.Helper;
using QualityManagement.Repository;

namespace QualityManagement.MediatR
{
    public record GetAuditQuestionsByTemplateIdCommand :IRequest<ServiceResponse<List<AuditTemplateQuestionDto>>>
    {
        public Guid TemplateId { get; set; }
    }

    public record GetAuditQuestionsByTemplateIdCommandHandler(IAuditTemplateQuestionRepository auditTemplateQuestionRepository,IMapper _mapper):IRequestHandler<GetAuditQuestionsByTemplateIdCommand,ServiceResponse<List<AuditTemplateQuestionDto>>>
    {
       
       public async Task<ServiceResponse<List<AuditTemplateQuestionDto>>> Handle(GetAuditQuestionsByTemplateIdCommand request, CancellationToken cancellationToken)
     {
         // QuestionOptions are eagerly loaded so the mapped DTOs carry them. The questions are
         // limited to the requested template and sorted by OrderNo in ascending order.
         List<AuditTemplateQuestion> questions = await auditTemplateQuestionRepository.All.Include(c => c.QuestionOptions).OrderBy(c => c.OrderNo).Where(c => c.AuditTemplateId == request.TemplateId).ToListAsync();
         // An empty list gives 404, so a template with no questions and an unknown template Id
         // look the same to the caller.
         if (questions == null || questions.Count == 0)
            {
               return ServiceResponse<List<AuditTemplateQuestionDto>>.Return404("No questions found for the given template ID.");
            }
            return ServiceResponse<List<AuditTemplateQuestionDto>>.ReturnResultWith200(_mapper.Map<List<AuditTemplateQuestionDto>>(questions));
        }
    }
}
